// Stand-in for the Unity engine (UnityEngine): Time, advanced one fixed frame at a time by EngineLoop.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, utD;
        static float scale = 1;

        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => scale;
            // Only negative values are refused here, whereas Unity also refuses values above 100.
            set { if (value < 0) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else scale = value; }
        }

        internal static void Advance()
        {
            deltaTime = EngineLoop.FrameTime * scale;
            timeD += deltaTime;
            unscaledDeltaTime = EngineLoop.FrameTime;
            utD += EngineLoop.FrameTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeD = utD = 0;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            scale = 1;
        }
    }
}
