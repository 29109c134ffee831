// Stand-in for CodeStage.AntiCheat.Detectors (Anti-Cheat Toolkit 1.x): ObscuredCheatingDetector and SpeedHackDetector, which never detect anything on their own.
using System;
using UnityEngine.Events;

namespace CodeStage.AntiCheat.Detectors
{
    /// <summary>
    /// Nothing here watches memory, so the callback never fires.
    /// </summary>
    public static class ObscuredCheatingDetector
    {
        public static void StartDetection(UnityAction callback)
        {
        }
    }

    /// <summary>
    /// Nothing here watches the clock's speed, so the callback never fires.
    /// </summary>
    public static class SpeedHackDetector
    {
        public static void StartDetection(Action callback)
        {
        }

        public static void StopDetection()
        {
        }
    }
}
