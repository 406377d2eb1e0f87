// Stand-in for UnityEngine.Time (Unity 4): simulated; each StandIn.Frame advances the clock by a fixed step, so a run
// is the same every time.
namespace UnityEngine
{
    public static class Time
    {
        static double now, unscaled;
        static float step;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : step * timeScale; } }
        public static float smoothDeltaTime { get { return step * timeScale; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static bool inFixed;

        internal static void Advance(float frameStep)
        {
            step = frameStep;
            now += frameStep * timeScale;
            unscaled += frameStep;
            frameCount++;
        }
    }
}
