/*
 * An AI type that uses the LadyGhost animator controller and sets its material's _Alpha to 1 when
 * it becomes visible.
 */
using FrameWork;
using UnityEngine;

/// <summary>
/// 女鬼：显示时从透明开始，被看到时显形
/// </summary>
public class LadyGhost : AIBase
{
    public LadyGhost(AIInfo info, Transform parent) : base(info, parent)
    {
    }

    protected override AnimatorControllerName ControllerName => AnimatorControllerName.LadyGhost;

    public override void OnBecameVisible()
    {
        view.Render.material.SetFloat("_Alpha", 1f);
    }
}
