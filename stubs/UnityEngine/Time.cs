// Stand-in for Unity's Time: simulated clock, 1/60 s a frame; scaled time follows timeScale, real time does not.
namespace UnityEngine
{
    public static class Time
    {
        const float Step = 1f / 60f;
        internal static double timeD, realtime;
        static float scale = 1f;

        public static float time => (float)timeD;
        /// <summary>
        /// This is always one 1/60 s step times the scale, whatever step Advance was given.
        /// </summary>
        public static float deltaTime => Step * scale;
        public static float unscaledDeltaTime => Step;
        public static float realtimeSinceStartup => (float)realtime;
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
        public static int frameCount { get; private set; }

        internal static void Advance(double step)
        {
            timeD += step * scale;
            realtime += step;
            frameCount++;
        }

        internal static void ResetClock()
        {
            timeD = realtime = 0;
            scale = 1f;
            frameCount = 0;
        }
    }
}
