// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so fixed steps line up with frames exactly; Unity's API gives floats.
        internal static double timeD, fixedD, unscaledD;
        internal static float frameDelta;
        internal static bool inFixed;

        public static float time { get { return (float)(inFixed ? fixedD : timeD); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float fixedTime { get { return (float)fixedD; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get { return (float)unscaledD; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = fixedD = unscaledD = 0;
            frameDelta = 0f;
            inFixed = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
