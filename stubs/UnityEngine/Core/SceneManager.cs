// Stand-in for UnityEngine.SceneManagement (Unity engine): Scene, SceneManager, LoadSceneMode. No scene files exist:
// a scene table (RegisterScene, filled by the player and the tests) lists the game's manager classes of each scene, and
// loading a scene destroys every object that is not DontDestroyOnLoad and makes one placeholder GameObject per manager.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        SceneManager.SceneRecord Record
        {
            get { return SceneManager.Find(m_Handle); }
        }

        public string name
        {
            get
            {
                SceneManager.SceneRecord r = Record;
                return r != null ? r.Name : null;
            }
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle == rhs.m_Handle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle != rhs.m_Handle;
        }

        public bool Equals(Scene other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && Equals((Scene)other);
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }

        public override string ToString()
        {
            return name ?? "(invalid scene)";
        }
    }

    public static class SceneManager
    {
        internal sealed class SceneRecord
        {
            public int Handle;
            public string Name;
        }

        sealed class TableEntry
        {
            public string Name;
            public string[] Managers;
        }

        sealed class PendingLoad
        {
            public TableEntry Entry;
            public AsyncOperation Operation;
        }

        static readonly List<TableEntry> s_Table = new List<TableEntry>();
        static readonly Dictionary<int, SceneRecord> s_Records = new Dictionary<int, SceneRecord>();
        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        static int s_NextHandle = 1;
        static int s_ActiveHandle;
        static int s_DontDestroyOnLoadHandle;
        static bool s_Loading;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        // ---- the scene table

        // Adds a scene (the first one registered is build index 0) with the simple names of the game's manager
        // classes it holds ("A+B": one object with both components; "Holder.field=A": A put in a field of the scene's
        // Holder object); registering a name again replaces its list and keeps its index.
        public static void RegisterScene(string name, params string[] managerTypeNames)
        {
            string[] managers = managerTypeNames ?? new string[0];
            foreach (TableEntry e in s_Table)
            {
                if (e.Name == name)
                {
                    e.Managers = managers;
                    return;
                }
            }
            TableEntry entry = new TableEntry();
            entry.Name = name;
            entry.Managers = managers;
            s_Table.Add(entry);
        }

        // ---- Unity's API

        public static Scene GetActiveScene()
        {
            return new Scene(s_ActiveHandle);
        }

        // Called by a frame (or while a scene loads), the load happens at the end of the frame, as in Unity; called
        // from outside the frame loop (the player's start, a test), it happens at once.
        public static void LoadScene(string sceneName)
        {
            Request(FindEntry(sceneName), sceneName, null);
        }

        // Completes at the end of the frame it was asked in (or of the next frame, when asked from outside the loop);
        // a coroutine that yields it goes on the frame after.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            return Request(FindEntry(sceneName), sceneName, operation) ? operation : null;
        }

        // ---- inside the engine

        internal static int HandleForNewObjects
        {
            get { return s_ActiveHandle; }
        }

        internal static int DontDestroyOnLoadHandle
        {
            get
            {
                if (s_DontDestroyOnLoadHandle == 0)
                {
                    SceneRecord r = new SceneRecord();
                    r.Handle = s_NextHandle++;
                    r.Name = "DontDestroyOnLoad";
                    s_Records[r.Handle] = r;
                    s_DontDestroyOnLoadHandle = r.Handle;
                }
                return s_DontDestroyOnLoadHandle;
            }
        }

        internal static SceneRecord Find(int handle)
        {
            SceneRecord r;
            return handle != 0 && s_Records.TryGetValue(handle, out r) ? r : null;
        }

        static TableEntry FindEntry(string name)
        {
            if (name == null)
            {
                return null;
            }
            string shortName = name;
            int slash = shortName.LastIndexOf('/');
            if (slash >= 0)
            {
                shortName = shortName.Substring(slash + 1);
            }
            if (shortName.EndsWith(".unity", StringComparison.OrdinalIgnoreCase))
            {
                shortName = shortName.Substring(0, shortName.Length - ".unity".Length);
            }
            foreach (TableEntry e in s_Table)
            {
                if (e.Name == shortName)
                {
                    return e;
                }
            }
            return null;
        }

        static bool Request(TableEntry entry, string asked, AsyncOperation operation)
        {
            if (entry == null)
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return false;
            }
            if (operation == null && !EngineLoop.InFrame && !s_Loading)
            {
                LoadNow(entry, null);
                return true;
            }
            PendingLoad pending = new PendingLoad();
            pending.Entry = entry;
            pending.Operation = operation;
            if (operation != null)
            {
                operation.SetProgress(0.9f);
            }
            s_Pending.Add(pending);
            return true;
        }

        // End of frame: the loads asked so far, in order (a load held by allowSceneActivation = false waits).
        internal static void ProcessPendingLoads()
        {
            if (s_Pending.Count == 0)
            {
                return;
            }
            PendingLoad[] batch = s_Pending.ToArray();
            foreach (PendingLoad p in batch)
            {
                if (p.Operation != null && !p.Operation.allowSceneActivation)
                {
                    break;
                }
                s_Pending.Remove(p);
                LoadNow(p.Entry, p.Operation);
            }
        }

        static void LoadNow(TableEntry entry, AsyncOperation operation)
        {
            s_Loading = true;
            Scene scene;
            try
            {
                Lifecycle.DestroySceneObjects();
                SceneRecord old = Find(s_ActiveHandle);
                if (old != null && old.Handle != s_DontDestroyOnLoadHandle)
                {
                    s_Records.Remove(old.Handle);
                    RaiseUnloaded(new Scene(old.Handle));
                }

                SceneRecord record = new SceneRecord();
                record.Handle = s_NextHandle++;
                record.Name = entry.Name;
                s_Records[record.Handle] = record;
                s_ActiveHandle = record.Handle;
                scene = new Scene(record.Handle);

                Placeholder.CreateMany(entry.Managers);
            }
            finally
            {
                s_Loading = false;
            }
            if (sceneLoaded != null)
            {
                foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                {
                    try
                    {
                        handler(scene, LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            if (operation != null)
            {
                operation.Complete();
            }
        }

        static void RaiseUnloaded(Scene scene)
        {
            if (sceneUnloaded == null)
            {
                return;
            }
            try
            {
                sceneUnloaded(scene);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // EngineLoop.Reset: no scene is loaded any more; the table stays.
        internal static void ResetScenes()
        {
            s_Records.Clear();
            s_Pending.Clear();
            s_ActiveHandle = 0;
            s_DontDestroyOnLoadHandle = 0;
            s_Loading = false;
        }
    }
}
