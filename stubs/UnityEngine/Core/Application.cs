// Stand-in for UnityEngine.Application (Unity engine) and its enums RuntimePlatform, SystemLanguage, NetworkReachability:
// an Android player; persistentDataPath is the folder named by GAME_DATA_PATH (default: a folder in the temp
// directory); streamingAssetsPath is the folder "StreamingAssets" beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        WSAPlayerX86 = 18,
        WP8Player = 21
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Every Debug message, as Unity raises it (tests may listen).
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string identifier
        {
            get { return "com.example.game"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        // The device has a network, but it reaches only this machine (see WWW).
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // The folder named by the environment variable GAME_DATA_PATH (read on each use), created if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "GameData");
                }
                path = Path.GetFullPath(path).TrimEnd('/', '\\');
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        // Sends OnApplicationQuit, then stops the frame loop (EngineLoop.QuitRequested).
        public static void Quit()
        {
            if (EngineLoop.QuitRequested)
            {
                return;
            }
            Debug.Log("Application.Quit");
            Lifecycle.SendToAll(t => t.OnApplicationQuit, null);
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
            {
                return;
            }
            foreach (LogCallback handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(condition, stackTrace, type);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
