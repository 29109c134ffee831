// Stand-in for UnityEngine.Screen and SleepTimeout (Unity engine): a 1080x1920 portrait phone screen that keeps what is set.
using System.Globalization;

namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        private const int DefaultWidth = 1080;
        private const int DefaultHeight = 1920;

        private static int s_Width = DefaultWidth;
        private static int s_Height = DefaultHeight;

        static Screen()
        {
            Restore();
            EngineLoop.ResetAll += Restore;
        }

        // Back to the phone's own settings (on start and on EngineLoop.Reset).
        private static void Restore()
        {
            s_Width = DefaultWidth;
            s_Height = DefaultHeight;
            sleepTimeout = SleepTimeout.SystemSetting;
        }

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static int sleepTimeout { get; set; }

        public static Rect safeArea { get { return new Rect(0f, 0f, s_Width, s_Height); } }
    }
}
