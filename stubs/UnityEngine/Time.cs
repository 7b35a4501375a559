// Stands in for Unity's Time: a fixed frame of 1/60 s, so every run repeats exactly.
namespace UnityEngine
{
    public static class Time
    {
        public const float frameStep = 1f / 60f;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance()
        {
            deltaTime = frameStep * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameStep;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = 0;
            time = 0;
            realtimeSinceStartup = 0;
        }
    }
}
