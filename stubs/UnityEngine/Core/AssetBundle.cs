// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest, Hash128 and Caching (Unity engine). A bundle is a folder
// (StreamingAssets/AssetBundles/Android/<bundle name>/) whose files are its assets; the manifest bundle, named after
// the folder that holds the bundles ("Android"), lists the bundle folders beside it with a hash of each one's files.
// Each bundle opened is logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>, IComparable<Hash128>
    {
        readonly uint m_u32_0;
        readonly uint m_u32_1;
        readonly uint m_u32_2;
        readonly uint m_u32_3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            m_u32_0 = u32_0;
            m_u32_1 = u32_1;
            m_u32_2 = u32_2;
            m_u32_3 = u32_3;
        }

        internal static Hash128 FromBytes(byte[] b)
        {
            return new Hash128(BitConverter.ToUInt32(b, 0), BitConverter.ToUInt32(b, 4), BitConverter.ToUInt32(b, 8), BitConverter.ToUInt32(b, 12));
        }

        byte[] ToBytes()
        {
            byte[] b = new byte[16];
            BitConverter.GetBytes(m_u32_0).CopyTo(b, 0);
            BitConverter.GetBytes(m_u32_1).CopyTo(b, 4);
            BitConverter.GetBytes(m_u32_2).CopyTo(b, 8);
            BitConverter.GetBytes(m_u32_3).CopyTo(b, 12);
            return b;
        }

        // 32 hex digits, two per byte; what is missing or not hex reads as zero.
        public static Hash128 Parse(string hashString)
        {
            byte[] b = new byte[16];
            if (hashString != null)
            {
                for (int i = 0; i < 16 && 2 * i + 1 < hashString.Length; i++)
                {
                    byte value;
                    if (byte.TryParse(hashString.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                    {
                        b[i] = value;
                    }
                }
            }
            return FromBytes(b);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(32);
            foreach (byte x in ToBytes())
            {
                sb.Append(x.ToString("x2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        public bool Equals(Hash128 other)
        {
            return m_u32_0 == other.m_u32_0 && m_u32_1 == other.m_u32_1 && m_u32_2 == other.m_u32_2 && m_u32_3 == other.m_u32_3;
        }

        public override bool Equals(object obj)
        {
            return obj is Hash128 && Equals((Hash128)obj);
        }

        public override int GetHashCode()
        {
            return (int)(m_u32_0 ^ m_u32_1 ^ m_u32_2 ^ m_u32_3);
        }

        public int CompareTo(Hash128 rhs)
        {
            return string.CompareOrdinal(ToString(), rhs.ToString());
        }

        public static bool operator ==(Hash128 hash1, Hash128 hash2)
        {
            return hash1.Equals(hash2);
        }

        public static bool operator !=(Hash128 hash1, Hash128 hash2)
        {
            return !hash1.Equals(hash2);
        }
    }

    public class AssetBundleManifest : Object
    {
        readonly SortedDictionary<string, Hash128> m_Bundles = new SortedDictionary<string, Hash128>(StringComparer.Ordinal);

        internal AssetBundleManifest(string bundlesFolder, string manifestName)
        {
            name = "AssetBundleManifest";
            foreach (string dir in Directory.GetDirectories(bundlesFolder))
            {
                string bundle = Path.GetFileName(dir);
                if (bundle != manifestName)
                {
                    m_Bundles[bundle] = AssetBundle.HashOfFolder(dir);
                }
            }
        }

        public string[] GetAllAssetBundles()
        {
            return new List<string>(m_Bundles.Keys).ToArray();
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 hash;
            return assetBundleName != null && m_Bundles.TryGetValue(assetBundleName, out hash) ? hash : default(Hash128);
        }
    }

    public class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>();

        string m_Folder;
        string m_ManifestFolder;
        string m_Key;
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        AssetBundle()
        {
        }

        // The bundle at a path: a bundle folder, or the manifest bundle (the path names its own parent folder).
        internal static bool Exists(string path)
        {
            return Directory.Exists(path) || IsManifestPath(path);
        }

        static bool IsManifestPath(string path)
        {
            string parent = Path.GetDirectoryName(path);
            return !File.Exists(path) && !Directory.Exists(path) && !string.IsNullOrEmpty(parent) && Directory.Exists(parent)
                && Path.GetFileName(path) == Path.GetFileName(parent);
        }

        // Opens the bundle at a path; null (with Unity's error) if another bundle with the same files is loaded.
        internal static AssetBundle Open(string path)
        {
            string full = Path.GetFullPath(path);
            if (!Exists(full))
            {
                return null;
            }
            if (s_Loaded.ContainsKey(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileName(full);
            bundle.m_Key = full;
            if (Directory.Exists(full))
            {
                bundle.m_Folder = full;
            }
            else
            {
                bundle.m_ManifestFolder = Path.GetDirectoryName(full);
            }
            s_Loaded[full] = bundle;
            Debug.Log("[AssetBundle] loaded " + bundle.name + " from " + Path.GetRelativePath(Application.dataPath, Path.GetDirectoryName(full)));
            return bundle;
        }

        internal static Hash128 HashOfFolder(string folder)
        {
            List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            using (MD5 md5 = MD5.Create())
            {
                using (MemoryStream all = new MemoryStream())
                {
                    foreach (string file in files)
                    {
                        byte[] nameBytes = Encoding.UTF8.GetBytes(Path.GetRelativePath(folder, file).Replace('\\', '/'));
                        all.Write(nameBytes, 0, nameBytes.Length);
                        all.WriteByte(0);
                        byte[] content = File.ReadAllBytes(file);
                        all.Write(content, 0, content.Length);
                        all.WriteByte(0);
                    }
                    return Hash128.FromBytes(md5.ComputeHash(all.ToArray()));
                }
            }
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        // By file name without extension (any case) or by path inside the bundle; TextAsset from the file's bytes,
        // a placeholder prefab for GameObject, blank art for missing art.
        public Object LoadAsset(string name, Type type)
        {
            // A null name or type gives null here, whereas Unity throws.
            if (m_Destroyed || name == null || type == null)
            {
                return null;
            }
            string key = type.FullName + "|" + name;
            Object cached;
            if (m_Assets.TryGetValue(key, out cached) && !IsNull(cached))
            {
                return cached;
            }
            Object asset;
            if (m_ManifestFolder != null)
            {
                asset = string.Equals(name, "AssetBundleManifest", StringComparison.OrdinalIgnoreCase) && type.IsAssignableFrom(typeof(AssetBundleManifest))
                    ? new AssetBundleManifest(m_ManifestFolder, this.name)
                    : null;
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Placeholder.CreatePrefab(name);
                asset = type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
            }
            else
            {
                asset = AssetFactory.FromFile(type, FindAssetFile(name), Placeholder.NameOf(name));
            }
            if (!IsNull(asset))
            {
                m_Assets[key] = asset;
            }
            return asset;
        }

        string FindAssetFile(string name)
        {
            string wanted = name.Replace('\\', '/');
            string wantedBase = Placeholder.NameOf(wanted);
            string byName = null;
            foreach (string file in AssetFiles())
            {
                string relative = Path.GetRelativePath(m_Folder, file).Replace('\\', '/');
                if (string.Equals(relative, wanted, StringComparison.OrdinalIgnoreCase) || wanted.EndsWith("/" + relative, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
                if (byName == null && string.Equals(Path.GetFileNameWithoutExtension(file), wantedBase, StringComparison.OrdinalIgnoreCase))
                {
                    byName = file;
                }
            }
            return byName;
        }

        List<string> AssetFiles()
        {
            List<string> files = new List<string>();
            if (m_Folder != null && Directory.Exists(m_Folder))
            {
                files.AddRange(Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
            }
            return files;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Key != null)
            {
                s_Loaded.Remove(m_Key);
            }
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_Assets.Values)
                {
                    asset.m_Destroyed = true;
                }
            }
            m_Assets.Clear();
            m_Destroyed = true;
        }

        internal static void ResetAll()
        {
            foreach (AssetBundle bundle in new List<AssetBundle>(s_Loaded.Values))
            {
                bundle.m_Destroyed = true;
            }
            s_Loaded.Clear();
        }
    }

    // Unity's download cache of bundles: each bundle version fetched (by bundle name, the url's last part, and version)
    // with the folder it came from, where a later load of that version reads it without the network.
    public static class Caching
    {
        static readonly Dictionary<string, string> s_Cached = new Dictionary<string, string>();

        public static bool ready
        {
            get { return true; }
        }

        static string Key(string url, string version)
        {
            string name = url ?? string.Empty;
            int cut = name.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0)
            {
                name = name.Substring(0, cut);
            }
            int slash = name.LastIndexOf('/');
            return (slash >= 0 ? name.Substring(slash + 1) : name) + "|" + version;
        }

        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return s_Cached.ContainsKey(Key(url, hash.ToString()));
        }

        public static bool ClearCache()
        {
            s_Cached.Clear();
            return true;
        }

        internal static void MarkCached(string url, string version, string bundlePath)
        {
            s_Cached[Key(url, version)] = bundlePath;
        }

        internal static string CachedPath(string url, string version)
        {
            string path;
            return s_Cached.TryGetValue(Key(url, version), out path) && AssetBundle.Exists(path) ? path : null;
        }
    }
}
