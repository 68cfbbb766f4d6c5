// Stand-in for Unity Post-processing Stack v2 (UnityEngine.Rendering.PostProcessing): layer, effect settings/renderer, property sheets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Only AfterStack exists here; the real enum also has BeforeTransparent and BeforeStack.
    /// </summary>
    public enum PostProcessEvent { AfterStack }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;

        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
        }
    }

    public class PostProcessLayer : MonoBehaviour { }

    public class PostProcessEffectSettings : ScriptableObject { }

    public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
    {
        public T settings;

        public abstract void Render(PostProcessRenderContext context);
    }

    public class PostProcessRenderContext
    {
        public PropertySheetFactory propertySheets { get; set; } = new PropertySheetFactory();
        public CommandBuffer command { get; set; } = new CommandBuffer();
        public RenderTargetIdentifier source { get; set; }
        public RenderTargetIdentifier destination { get; set; }
    }

    /// <summary>One PropertySheet per shader.</summary>
    public class PropertySheetFactory
    {
        readonly Dictionary<Shader, PropertySheet> sheets = new Dictionary<Shader, PropertySheet>(ReferenceEqualityComparer.Instance);

        public PropertySheet Get(Shader shader)
        {
            if (shader == null) throw new ArgumentException("Invalid shader (null)");
            if (!sheets.TryGetValue(shader, out var sheet))
                sheets[shader] = sheet = new PropertySheet();
            return sheet;
        }
    }

    public sealed class PropertySheet
    {
        public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();

        internal PropertySheet() { }
    }

    public static class RuntimeUtilities
    {
        /// <summary>Draws nothing: records "Blit &lt;pass&gt;" in the command buffer's Commands.</summary>
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTargetIdentifier source,
            RenderTargetIdentifier destination, PropertySheet sheet, int pass)
        {
            // The source, destination and sheet are ignored, so no texture is bound and no target
            // is set, unlike the real method.
            cmd.Commands.Add("Blit " + pass);
        }
    }
}
