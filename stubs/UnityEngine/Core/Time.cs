// Stand-in for UnityEngine's Time: a fixed step of 1/60 s a frame (EngineLoop.Frame), scaled by timeScale;
// unscaled time always advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_levelLoadTime;
        static float s_timeScale = 1f;

        public static float timeScale { get { return s_timeScale; } set { s_timeScale = value < 0f ? 0f : value; } }
        public static float deltaTime { get; private set; } = EngineLoop.FrameTime;
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameTime;
        public static float unscaledDeltaTime { get; private set; } = EngineLoop.FrameTime;
        public static float time => (float)s_time;
        public static float timeSinceLevelLoad => (float)(s_time - s_levelLoadTime);
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            unscaledDeltaTime = EngineLoop.FrameTime;
            s_unscaledTime += EngineLoop.FrameTime;
            // Each frame overwrites fixedDeltaTime with the scaled frame step; Unity keeps
            // whatever fixedDeltaTime was set and does not scale it by timeScale.
            deltaTime = fixedDeltaTime = EngineLoop.FrameTime * s_timeScale;
            s_time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_levelLoadTime = 0;
            s_timeScale = 1f;
            deltaTime = fixedDeltaTime = unscaledDeltaTime = EngineLoop.FrameTime;
            frameCount = 0;
        }
    }
}
