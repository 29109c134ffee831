// Stand-in for CodeStage.AntiCheat.Detectors (Anti-Cheat Toolkit 1.x): ObscuredCheatingDetector and SpeedHackDetector, which never detect anything on their own.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace CodeStage.AntiCheat.Detectors
{
    /// <summary>
    /// Plain objects instead of the real MonoBehaviours: StartDetection makes the Instance. Nothing
    /// here watches memory or time, so the callback never fires.
    /// </summary>
    public abstract class ActDetectorBase
    {
        protected void Start(Action callback)
        {
        }

        protected void Stop()
        {
        }

        public abstract void Dispose();
    }

    public sealed class ObscuredCheatingDetector : ActDetectorBase
    {
        static ObscuredCheatingDetector()
        {
            EngineLoop.ResetAll += StopDetection;
        }

        public static ObscuredCheatingDetector Instance { get; private set; }

        public static void StartDetection(UnityAction callback)
        {
            if (Instance == null)
            {
                Instance = new ObscuredCheatingDetector();
            }
            Instance.Start(callback == null ? (Action)null : new Action(callback));
        }

        public static void StopDetection()
        {
            if (Instance != null)
            {
                Instance.Dispose();
            }
        }

        public override void Dispose()
        {
            Stop();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    public sealed class SpeedHackDetector : ActDetectorBase
    {
        static SpeedHackDetector()
        {
            EngineLoop.ResetAll += StopDetection;
        }

        public static SpeedHackDetector Instance { get; private set; }

        public static void StartDetection(Action callback)
        {
            if (Instance == null)
            {
                Instance = new SpeedHackDetector();
            }
            Instance.Start(callback);
        }

        public static void StopDetection()
        {
            if (Instance != null)
            {
                Instance.Dispose();
            }
        }

        public override void Dispose()
        {
            Stop();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
