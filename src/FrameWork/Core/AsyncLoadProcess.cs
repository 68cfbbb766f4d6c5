/*
 * Completion flag for one init step; it starts true, so a step that never clears it finishes at
 * once.
 */
namespace FrameWork
{
    /// <summary>
    /// 初始化步骤的进度，步骤开始时置为未完成，完成时SetComplete
    /// </summary>
    public class AsyncLoadProcess
    {
        public bool IsDone { get; set; } = true;

        public void SetComplete()
        {
            IsDone = true;
        }
    }
}
