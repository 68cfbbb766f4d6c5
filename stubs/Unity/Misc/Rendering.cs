// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): Shader, Texture, Material, renderers, QualitySettings, CommandBuffer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> cache = new Dictionary<string, Shader>();
        Shader(string name) { this.name = name; }
        /// <summary>
        /// Unlike Unity's Shader.Find, which returns null for an unknown shader, this stub makes
        /// and caches a shader for any name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!cache.TryGetValue(name, out Shader s)) cache[name] = s = new Shader(name);
            return s;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }
        // An Instantiate copy gets its own properties.
        internal override void OnCloned()
        {
            base.OnCloned();
            floats = new Dictionary<string, float>(floats);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture v) ? v : null;
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];

        public Material material
        {
            // Unity hands back a per-renderer copy of the shared material here; this stub returns
            // the stored material itself and creates a shaderless one when the renderer has none.
            get
            {
                if (mats.Length == 0) mats = new Material[] { new Material((Shader)null) };
                return mats[0];
            }
            set { SetFirst(value); }
        }
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }

        void SetFirst(Material m)
        {
            if (mats.Length == 0) mats = new Material[1];
            mats[0] = m;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public static class QualitySettings
    {
        static int level = 2;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static int GetQualityLevel() => level;
    }
}

namespace UnityEngine.Rendering
{
    public class CommandBuffer
    {
        // Stand-in only: one line per command it was given.
        public List<string> Commands = new List<string>();
    }

    public struct RenderTargetIdentifier { }
}
