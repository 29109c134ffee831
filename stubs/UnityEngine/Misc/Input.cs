// Stand-in for UnityEngine.Input (Unity engine): a phone with nothing pressed but the key that the player or a test
// releases (the back key is KeyCode.Escape).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Reports no touch, button or axis; a key released by ReleaseKey reads as up during the next frame's Update.
    /// </summary>
    public static class Input
    {
        static KeyCode? s_Released;

        static Input()
        {
            multiTouchEnabled = true;
            EngineLoop.FrameUpdate += () => s_Released = null;
            EngineLoop.ResetAll += () =>
            {
                multiTouchEnabled = true;
                s_Released = null;
            };
        }

        public static bool multiTouchEnabled { get; set; }

        // A person's release of a key (not a Unity member): GetKeyUp answers true for it in the next frame.
        public static void ReleaseKey(KeyCode key)
        {
            s_Released = key;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Released == key;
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
