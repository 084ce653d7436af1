// Part of the stand-in for the Unity engine: time as advanced by the frame driver (Application.RunFrame).
namespace UnityEngine
{
    public sealed class Time
    {
        private static double s_Time;
        private static double s_RealTime;
        private static float s_DeltaTime;
        private static float s_SmoothDeltaTime;
        private static int s_FrameCount;
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 0.02f;

        // Game time at the start of this frame: the sum of the scaled deltas.
        public static float time
        {
            get { return (float)s_Time; }
        }

        // The frame's delta times timeScale; inside FixedUpdate, fixedDeltaTime.
        public static float deltaTime
        {
            get { return FrameLoop.s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float smoothDeltaTime
        {
            get { return s_SmoothDeltaTime; }
        }

        // The sum of the unscaled deltas given to the frame driver.
        public static float realtimeSinceStartup
        {
            get { return (float)s_RealTime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        internal static void Advance(float unscaledDelta)
        {
            s_FrameCount++;
            s_RealTime += unscaledDelta;
            s_DeltaTime = unscaledDelta * s_TimeScale;
            s_Time += s_DeltaTime;
            s_SmoothDeltaTime = s_FrameCount == 1 ? s_DeltaTime : s_SmoothDeltaTime + (s_DeltaTime - s_SmoothDeltaTime) * 0.2f;
        }
    }
}
