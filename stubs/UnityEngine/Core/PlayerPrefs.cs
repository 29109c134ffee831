// Stand-in for UnityEngine.PlayerPrefs (Unity engine): a real key-value store kept in the file PlayerPrefs.json under
// Application.persistentDataPath. Changes are written on Save(), at the end of each frame, on EngineLoop.Reset and at
// process exit; the file is read again when persistentDataPath changes (a test pointing GAME_DATA_PATH elsewhere).
// Each read and write of the file is logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Entry
        {
            public string Type;
            public string Value;
        }

        const string FileName = "PlayerPrefs.json";

        static readonly object s_Lock = new object();
        static Dictionary<string, Entry> s_Entries = new Dictionary<string, Entry>();
        static string s_LoadedFrom;
        static bool s_Dirty;
        static bool s_ExitHooked;

        // The store for the current persistentDataPath, read from its file when that path changed.
        static Dictionary<string, Entry> Entries
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, FileName);
                if (file != s_LoadedFrom)
                {
                    if (s_Dirty && s_LoadedFrom != null)
                    {
                        Write(s_LoadedFrom);
                    }
                    s_Entries = Read(file);
                    s_LoadedFrom = file;
                    s_Dirty = false;
                }
                if (!s_ExitHooked)
                {
                    s_ExitHooked = true;
                    AppDomain.CurrentDomain.ProcessExit += (sender, args) => FlushIfDirty();
                }
                return s_Entries;
            }
        }

        static Dictionary<string, Entry> Read(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    Dictionary<string, Entry> read = JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(file));
                    if (read != null)
                    {
                        Debug.Log("[PlayerPrefs] read " + read.Count + " keys from " + file);
                        return read;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: couldn't read " + file + ": " + e.Message);
            }
            return new Dictionary<string, Entry>();
        }

        static void Write(string file)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                string temp = file + ".tmp";
                File.WriteAllText(temp, JsonConvert.SerializeObject(s_Entries, Formatting.Indented));
                File.Move(temp, file, true);
                s_Dirty = false;
                Debug.Log("[PlayerPrefs] wrote " + s_Entries.Count + " keys to " + file);
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: couldn't write " + file + ": " + e.Message);
            }
        }

        static void Set(string key, string type, string value)
        {
            lock (s_Lock)
            {
                Entry e = new Entry();
                e.Type = type;
                e.Value = value;
                Entries[key] = e;
                s_Dirty = true;
            }
        }

        static string Get(string key, string type)
        {
            lock (s_Lock)
            {
                Entry e;
                if (key != null && Entries.TryGetValue(key, out e) && e.Type == type)
                {
                    return e.Value;
                }
                return null;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value ?? string.Empty);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            int result;
            return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            float result;
            return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return key != null && Entries.ContainsKey(key);
            }
        }

        /// <summary>
        /// Unity's PlayerPrefs also has DeleteKey for a single key, which this stub lacks, so a key
        /// can be removed here only through DeleteAll.
        /// </summary>
        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Entries.Clear();
                s_Dirty = true;
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                if (Entries != null)
                {
                    Write(s_LoadedFrom);
                }
            }
        }

        internal static void FlushIfDirty()
        {
            lock (s_Lock)
            {
                if (s_Dirty && s_LoadedFrom != null)
                {
                    Write(s_LoadedFrom);
                }
            }
        }

        // Forget what is in memory: the next use reads the file of the current persistentDataPath.
        internal static void Reload()
        {
            lock (s_Lock)
            {
                FlushIfDirty();
                s_LoadedFrom = null;
                s_Entries = new Dictionary<string, Entry>();
                s_Dirty = false;
            }
        }
    }
}
