/*
 * Loads Unity asset bundles, choosing between a local streaming-assets path and a web address
 * through shared static state. DownloadManifest runs first: it sets the base URL and fetches the
 * platform manifest bundle. On success it keeps the AssetBundleManifest and saves each bundle's
 * name and hash through FileIO. If the fetch fails, it reloads the hashes from that saved file
 * instead. GetAssetBundleHash then gives every later cache lookup, bulk download and single-bundle
 * load a version hash from whichever source is present. One bundle at a time is held in
 * _loadedAssetBundle for ExtractAsset until UnloadLoadedAssetbundle releases it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleLoader : MonoBehaviour {
    //*********************************************************************
	// Private Variables
    //
    //*********************************************************************
    private static string                                   _baseDownloadingURL = string.Empty;
    private static AssetBundleManifest                      _manifest;
    /// <summary>
    /// Fallback source of hashes, keyed by bundle name with Hash128 strings as values, used only
    /// when no live manifest is loaded.
    /// </summary>
    private static Dictionary<string, string>               _manifestHashInfoDictionary;
    private static List<string>                             _downloadedAssetBundleList;
    private static AssetBundle                              _loadedAssetBundle;
    /// <summary>
    /// Returned as the root path only when isWebDownload is set.
    /// </summary>
    private const string                                    _baseDownloadURL = "http://203.0.113.10";

    //*********************************************************************
	// Public Variables
    //
    //*********************************************************************
    public string                                           assetBundleName;
    public string                                           assetName;
    public static bool                                      isWebDownload;


    //*********************************************************************
	// Initialize Variables
    //
    //*********************************************************************

    //*********************************************************************
	// Get, Set Methods
    //
    //*********************************************************************
    public static string baseDownloadingURL {
        get {
            return _baseDownloadingURL;
        }
        set {
            _baseDownloadingURL = value;
        }
    }

    //*********************************************************************
	// Life Cycle Methods
    //
    //*********************************************************************
    void Start() {
        // Relies on Awake having created the list first; Unity calls Awake before Start on the
        // same component.
        _downloadedAssetBundleList.Clear();
    }

    //*********************************************************************
	// Event Callback Methods
    //
    //*********************************************************************

    //*********************************************************************
	// Public Methods
    //
    //*********************************************************************
    public delegate void OnDownloadCompleteEvent();

    public static IEnumerator DownloadAssetBundles(string[] assetBundleNameArray, OnDownloadCompleteEvent downloadCompleteCallback) {
        // Waits for Caching.ready because LoadFromCacheOrDownload reads and writes Unity's bundle
        // cache.
        while (!Caching.ready) {
            yield return null;
        }

        for (int i = 0; i < assetBundleNameArray.Length; ++i) {
            string url = _baseDownloadingURL + assetBundleNameArray[i];
            // The hash acts as the version key: if a bundle with the same URL and hash is already
            // cached it is loaded from there, otherwise it is downloaded.
            WWW download = WWW.LoadFromCacheOrDownload(url, GetAssetBundleHash(assetBundleNameArray[i]));
            yield return download;

            // The first failure stops the loop, so any remaining bundles are not fetched and
            // downloadCompleteCallback is not invoked.
            if (!string.IsNullOrEmpty(download.error)) {
                Debug.LogError(download.error);
                download.Dispose();
                yield break;
            }

            // Only the cached copy is wanted here, so the WWW is disposed and nothing is stored.
            download.Dispose();
            download = null;
        }

        downloadCompleteCallback.Invoke();
    }

    /// <summary>
    /// Returns null when no bundle is loaded; otherwise the lookup goes to the bundle held by
    /// LoadFromCachedOrDownloadAssetBundle.
    /// </summary>
    public static T ExtractAsset<T>(string assetName) where T : Object {
        if (_loadedAssetBundle == null) {
            return null;
        }

        return _loadedAssetBundle.LoadAsset<T>(assetName);
    }

    public static bool IsCached(string assetBundleName) {
        // Builds the same URL and hash pair that the download methods use, so the result matches
        // what LoadFromCacheOrDownload would find.
        return Caching.IsVersionCached(_baseDownloadingURL + assetBundleName, GetAssetBundleHash(assetBundleName));
    }

    //*********************************************************************
	// Private Methods
    //
    //*********************************************************************
    void Awake() {
        _downloadedAssetBundleList = new List<string>();
    }
    
    /// <summary>
    /// Builds _downloadedAssetBundleList from the names of bundles that are not yet cached, reading
    /// names from the live manifest if present, else from the saved hash dictionary, and logs an
    /// error if neither exists.
    /// </summary>
    private static void MakeDownloadList() {
        string[] names;

        if (_manifest != null) {
            names = _manifest.GetAllAssetBundles();
        } else if (_manifestHashInfoDictionary != null) {
            names = new string[_manifestHashInfoDictionary.Keys.Count];
            _manifestHashInfoDictionary.Keys.CopyTo(names, 0);   
        } else {
            Debug.LogError("Download Manifest first.");
            return;
        }

        if (_downloadedAssetBundleList == null) {
            _downloadedAssetBundleList = new List<string>();
        } else {
            _downloadedAssetBundleList.Clear();
        }

        for (int i = 0; i < names.Length; ++i) {
            if (!IsCached(names[i])) {
                _downloadedAssetBundleList.Add(names[i]);
            }
        }
    }

    private static void LoadManifestHashInfo() {
        // The saved name and hash arrays are parallel; Add throws on a duplicate name, and a hash
        // array shorter than the name array would throw partway through.
        AssetBundleManifestHashInfo info = (AssetBundleManifestHashInfo)FileIO.Load("Manifest");

        if (_manifestHashInfoDictionary == null) {
            _manifestHashInfoDictionary = new Dictionary<string, string>();
        } else {
            _manifestHashInfoDictionary.Clear();
        }

        for (int i = 0; i < info.nameArray.Length; ++i) {
            _manifestHashInfoDictionary.Add(info.nameArray[i], info.hashArray[i]);
        }
    }

    private static void SaveManifestHashInfo() {
        AssetBundleManifestHashInfo info = new AssetBundleManifestHashInfo();
        info.nameArray = _manifest.GetAllAssetBundles();
        info.hashArray = new string[info.nameArray.Length];
        
        for (int i = 0; i < info.nameArray.Length; ++i) {
            // Hashes are stored as strings so GetAssetBundleHash can rebuild them with
            // Hash128.Parse when offline.
            info.hashArray[i] = _manifest.GetAssetBundleHash(info.nameArray[i]).ToString();
        }

        FileIO.Save(info, "Manifest");
    }

    private static Hash128 GetAssetBundleHash(string assetBundleName) {
        Hash128 hash;

        // Requires DownloadManifest to have finished first: with no manifest the dictionary must
        // exist and contain the name, or the lookup throws.
        if (_manifest != null) {
            hash = _manifest.GetAssetBundleHash(assetBundleName);
        } else {
            hash = Hash128.Parse(_manifestHashInfoDictionary[assetBundleName]);
        }

        return hash;
    }

    /// <summary>
    /// Returns null for any platform other than Android, iOS and Windows players.
    /// </summary>
    public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform) {
        switch (platform) {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            default:
                return null;
        }
    }

    public static string GetRelativePath() {
        if (isWebDownload) {
            return _baseDownloadURL;
        } else {
            if (Application.isEditor) {
                // In the editor the project's working directory is used, with backslashes turned
                // into forward slashes so it works as a file URL.
                return "file://" + System.Environment.CurrentDirectory.Replace("\\", "/");
            } else {
                if (Application.platform == RuntimePlatform.IPhonePlayer) {
                    return "file://" + Application.streamingAssetsPath;
                } else if (Application.platform == RuntimePlatform.WindowsPlayer) {
                    // Windows paths begin with a drive letter, so three slashes are needed to form
                    // a valid file URL; on iOS the path already starts with a slash.
                    return "file:///" + Application.streamingAssetsPath;
                } else {
                    return Application.streamingAssetsPath;
                }
            }
        }
    }
    
    public static IEnumerator DownloadManifest(OnDownloadCompleteEvent downloadCompleteCallback) {
        // Once either hash source is loaded, later calls skip the network and invoke the callback
        // right away.
        if (_manifest != null || _manifestHashInfoDictionary != null) {
            downloadCompleteCallback.Invoke();
            yield break;
        }

        string platformFolderForAssetBundles = GetPlatformFolderForAssetBundles(Application.platform);
        // Example: on an Android player without web download this gives streamingAssetsPath +
        // "/AssetBundles/Android/", and the manifest URL below appends "Android" again, because
        // the manifest bundle shares the platform folder's name.
        _baseDownloadingURL = GetRelativePath() + "/AssetBundles/" + platformFolderForAssetBundles + "/";

        string url = _baseDownloadingURL + platformFolderForAssetBundles;
        WWW download = new WWW(url);
        yield return download;

        if (!string.IsNullOrEmpty(download.error)) {
            Debug.LogWarning(download.error);
            download.Dispose();

            // Falls back to the last saved hashes so bundles already in the cache can still be
            // loaded.
            if (FileIO.Exists("Manifest")) {
                // 예전 매니페스트 파일은 있다 -> 신버전 매니페스트는 다운 못받았지만 다운되있는 에셋번들명 + 해쉬값은 있다 -> 구버전 에셋번들이라도 로딩 필요
                print("Load last downloaded Manifest file.");
                LoadManifestHashInfo();
                downloadCompleteCallback.Invoke();
            } else {
                // 예전 매니페스트 파일도 없다 -> 전혀 다운이 안됬다 -> 오프라인인 상태
                Debug.LogError("네트워크 환경을 체크하고 다시 시도해 주세요.");
            }
            
            // When no saved file exists the callback is not invoked, so callers waiting on it do
            // not continue.
            yield break;
        }

        // The manifest is saved to disk right away, so a later failed fetch still has hashes to
        // fall back on.
        _manifest = (AssetBundleManifest)download.assetBundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
        SaveManifestHashInfo();
        // Unload(false) frees the manifest bundle but keeps the loaded _manifest object usable.
        download.assetBundle.Unload(false);

        download.Dispose();
        download = null;

        downloadCompleteCallback.Invoke();
        
    }
    
    public static IEnumerator LoadFromCachedOrDownloadAssetBundle(string assetBundleName, OnDownloadCompleteEvent loadCompleteCallback) {
        // A bundle that is still loaded only triggers a warning, and loading continues.
        if (_loadedAssetBundle) {
            Debug.LogWarning(_loadedAssetBundle.name + " downloading is in progress.");
        }

        while (!Caching.ready) {
            yield return null;
        }

        string url = _baseDownloadingURL + assetBundleName;
        WWW download = WWW.LoadFromCacheOrDownload(url, GetAssetBundleHash(assetBundleName));
        yield return download;

        if (!string.IsNullOrEmpty(download.error)) {
            Debug.LogError(download.error);
            download.Dispose();
            yield break;
        }

        // The bundle is kept so ExtractAsset can read from it later.
        _loadedAssetBundle = download.assetBundle;

        download.Dispose();
        download = null;

        loadCompleteCallback.Invoke();
    }
    
    public static void UnloadLoadedAssetbundle() {
         if (_loadedAssetBundle != null) {
            // Unload(false) releases the bundle but leaves assets already taken out of it alive.
            _loadedAssetBundle.Unload(false);
            _loadedAssetBundle = null;
         }
    }
}

/// <summary>
/// Serializable so FileIO can write and read it; nameArray and hashArray are parallel, with index i
/// in each describing the same bundle.
/// </summary>
[System.Serializable]
public class AssetBundleManifestHashInfo {
    public string[]         nameArray;
    public string[]         hashArray;
}
