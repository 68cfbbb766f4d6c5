// Stand-in for the Unity engine (UnityEngine): ScriptableObject and TextAsset.
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        internal TextAsset(byte[] bytes)
        {
            text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
        }
        /// <summary>
        /// Only the text is kept; there is no bytes property, unlike Unity's TextAsset.
        /// </summary>
        public string text { get; }
        public override string ToString() => text;
    }
}
