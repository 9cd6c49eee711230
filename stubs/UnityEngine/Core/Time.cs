// Stand-in for the Unity engine: Time, advanced by EngineLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// Unity caps each step at maximumDeltaTime; this stub does not.
        /// </summary>
        internal static void Advance(float unscaled)
        {
            frameCount++;
            deltaTime = unscaled * s_TimeScale;
            time += deltaTime;
        }
    }
}
