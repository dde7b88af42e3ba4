// Stand-in for UnityEngine.Time (no engine here): the clock that Host.Frame advances once a frame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static float timeScaleValue = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value < 0f ? 0f : value; }
        }

        // Real seconds since the program started, as Unity's.
        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        internal static void Advance(float realDelta)
        {
            frameCount++;
            unscaledDeltaTime = realDelta;
            unscaledTime += realDelta;
            // Unity caps deltaTime at Time.maximumDeltaTime; in this stub a long frame passes in
            // full.
            deltaTime = realDelta * timeScaleValue;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScaleValue = 1f;
        }
    }
}
