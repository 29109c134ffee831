// Stand-in for UnityEngine.Input (Unity engine): a phone with nothing pressed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Reports no input: nothing here presses a key or a button, touches the screen or moves an axis.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly List<Touch> s_Touches = new List<Touch>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        static Input()
        {
            multiTouchEnabled = true;
            EngineLoop.FrameUpdate += EndOfUpdate;
            EngineLoop.ResetAll += ResetSimulatedInput;
        }

        public static bool multiTouchEnabled { get; set; }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(MouseKey(button));
        }

        private static KeyCode MouseKey(int button)
        {
            if (button < 0 || button > 6)
            {
                throw new ArgumentException("Invalid mouse button index " + button + ".");
            }
            return (KeyCode)((int)KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static int touchCount
        {
            get { return multiTouchEnabled ? s_Touches.Count : Math.Min(1, s_Touches.Count); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        /// <summary>Releases everything: no key, button, touch or axis.</summary>
        public static void ResetSimulatedInput()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Touches.Clear();
            s_Axes.Clear();
            multiTouchEnabled = true;
        }

        private static void EndOfUpdate()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_Touches.Clear();
        }
    }
}
