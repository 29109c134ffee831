// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (Unity Standard Assets, mobile input): named virtual axes holding a value.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// As the mobile input of Standard Assets: an axis exists once something registers it (an
    /// on-screen stick calls SetAxis; GetAxis and SetAxisZero add it too) and reads its last value.
    /// EngineLoop.Reset removes every axis.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CrossPlatformInputManager()
        {
            EngineLoop.ResetAll += axes.Clear;
        }

        public static bool AxisExists(string name)
        {
            return axes.ContainsKey(name);
        }

        public static float GetAxis(string name)
        {
            float value;
            if (!axes.TryGetValue(name, out value))
            {
                axes[name] = 0f;
            }
            return value;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetAxisZero(string name)
        {
            axes[name] = 0f;
        }
    }
}
