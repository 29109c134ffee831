// Stand-in for UnityEngine.Time (Unity engine): the clock of the frame loop (EngineLoop): scaled and unscaled frame time,
// the fixed step, timeScale and frameCount. Time is simulated: every frame is 1/60 s, however fast it runs.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_UnscaledTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static float s_MaximumDeltaTime = 1f / 3f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        public static float time
        {
            get { return s_InFixedStep ? s_FixedTime : s_Time; }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return s_UnscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f || value > 100f || float.IsNaN(value))
                {
                    Debug.LogError("Time.timeScale is out of range. The value must be between 0.0 and 100.0.");
                    return;
                }
                s_TimeScale = value;
            }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float realtimeSinceStartup
        {
            get { return s_UnscaledTime; }
        }

        internal static void BeginFrame(float unscaledDelta)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaledDelta;
            s_UnscaledTime += unscaledDelta;
            s_DeltaTime = Math.Min(unscaledDelta, s_MaximumDeltaTime) * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0f;
            s_UnscaledTime = 0f;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FixedTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_MaximumDeltaTime = 1f / 3f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
