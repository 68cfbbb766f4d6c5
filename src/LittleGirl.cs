/*
 * An AI type that differs from AIBase only in using the LittleGirl animator controller.
 */
using FrameWork;
using UnityEngine;

/// <summary>
/// 小女孩
/// </summary>
public class LittleGirl : AIBase
{
    public LittleGirl(AIInfo info, Transform parent) : base(info, parent)
    {
    }

    protected override AnimatorControllerName ControllerName => AnimatorControllerName.LittleGirl;
}
