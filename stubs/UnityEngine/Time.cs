// Stand-in for the Unity engine (UnityEngine.Time): plain headless version for running the game's scripts.
namespace UnityEngine
{
    // Every frame is a fixed step of unscaled time; timeScale scales the game time.
    public static class Time
    {
        static float frameDeltaTime;
        static float fixedStep = Engine.Step;
        static double scaled, unscaled, fixedClock;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = value; }
        }

        // Whether game time has reached t (within a hair, so float rounding never costs a frame).
        internal static bool Reached(float t)
        {
            return time >= t - 1e-4f;
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime = (float)(unscaled += dt);
            deltaTime = dt * timeScale;
            time = (float)(scaled += (double)dt * timeScale);
            frameCount++;
        }

        internal static void BeginFixed()
        {
            fixedTime = (float)(fixedClock += fixedStep);
            frameDeltaTime = deltaTime;
            deltaTime = fixedStep;
        }

        internal static void EndFixed()
        {
            deltaTime = frameDeltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
            scaled = unscaled = fixedClock = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedStep = Engine.Step;
        }
    }
}
