// Stand-in for UnityEngine.Input (Unity engine): a phone with nothing pressed.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Reports no input: nothing here presses a key or a button, touches the screen or moves an axis.
    /// </summary>
    public static class Input
    {
        static Input()
        {
            multiTouchEnabled = true;
            EngineLoop.ResetAll += () => multiTouchEnabled = true;
        }

        public static bool multiTouchEnabled { get; set; }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            if (button < 0 || button > 6)
            {
                throw new ArgumentException("Invalid mouse button index " + button + ".");
            }
            return false;
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}
