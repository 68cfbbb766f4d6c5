// Stand-in for the Unity engine (UnityEngine): Screen, Camera, Collider, Physics, RaycastHit, LayerMask, Gizmos, GUI, GUIStyle.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour { }

    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    // No colliders exist in the stand-in, so every cast misses.
    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = -1)
        { hit = default; return false; }
    }

    public struct LayerMask
    {
        static readonly string[] names = NewNames();
        static string[] NewNames()
        {
            string[] n = new string[32];
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            return n;
        }

        // Stand-in only: the project's user layers (Tags and Layers settings), index 8..31.
        public static void DefineUserLayer(int index, string name) { names[index] = name; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        // Stand-in only: a line per call, e.g. "Sphere (1.00, 2.00, 3.00) 0.3".
        public static List<string> Drawn = new List<string>();
        static string F(float f) => f.ToString(CultureInfo.InvariantCulture);
        public static void DrawSphere(Vector3 center, float radius) { Drawn.Add("Sphere " + center + " " + F(radius)); }
        public static void DrawLine(Vector3 from, Vector3 to) { Drawn.Add("Line " + from + " " + to); }
    }

    public class GUIStyle { }

    public static class GUI
    {
        // Stand-in only: the text of the last label drawn.
        public static string LastLabel;
        public static void Label(Rect position, string text, GUIStyle style) { LastLabel = text; }
    }
}
