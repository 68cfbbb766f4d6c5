/*
 * Renders the SingleFishEyePost effect. Each frame it gets the sheet for the
 * Hidden/Custom/SingleFishEye shader and sets the noise and mask textures only when they are
 * assigned. It passes Factor and Strength as the distance factor and distort strength, then blits
 * the source to the destination with pass 0.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public sealed class SingleFishEye : PostProcessEffectRenderer<SingleFishEyePost>
{
    public override void Render(PostProcessRenderContext context)
    {
        PropertySheet sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/SingleFishEye"));

        if (settings.NoiseTexturte != null)
            sheet.properties.SetTexture("_NoiseTex", settings.NoiseTexturte);

        if (settings.MaskTexturte != null)
            sheet.properties.SetTexture("_Mask", settings.MaskTexturte);

        sheet.properties.SetFloat("_distanceFactor", settings.Factor);
        sheet.properties.SetFloat("_distortStrength", settings.Strength);


        context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
    }
}
