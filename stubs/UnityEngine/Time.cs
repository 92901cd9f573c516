// Stands in for Unity's Time. The frame driver (Player.Frame) advances it 1/60 s a frame: scaled by timeScale for
// time and deltaTime, unscaled for realtimeSinceStartup and unscaledDeltaTime.
namespace UnityEngine
{
    public static class Time
    {
        internal const float frameSeconds = 1f / 60f;

        private static double now, realNow;
        private static float scale = 1f;

        public static float time => (float)now;
        public static float realtimeSinceStartup => (float)realNow;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = frameSeconds;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = frameSeconds;
            deltaTime = frameSeconds * scale;
            now += deltaTime;
            realNow += frameSeconds;
        }

        internal static void Reset()
        {
            now = realNow = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = frameSeconds;
            frameCount = 0;
        }
    }
}
