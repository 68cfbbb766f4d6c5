/*
 * Settings for a custom post-processing effect drawn by SingleFishEye after the stack and listed
 * in the volume menu as Custom/SingleFishEye.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// 鱼眼效果参数
/// </summary>
[Serializable]
[PostProcess(typeof(SingleFishEye), PostProcessEvent.AfterStack, "Custom/SingleFishEye")]
public sealed class SingleFishEyePost : PostProcessEffectSettings
{
    public Texture NoiseTexturte;
    public Texture MaskTexturte;
    public float Factor = 1f;
    public float Strength = 0.5f;
}
