/*
 * Waits for game data to load, then prepares the staff-roll scene: loads the player's helmet and
 * body sprites by resource path, starts the staff roll, and fetches its music only if none is
 * playing. The music arrives as an asset bundle whose callback pulls out the clip, unloads the
 * bundle, then plays it.
 */
using UnityEngine;

public class StaffRollLoadManager : SceneSingleton<StaffRollLoadManager> {
    public delegate void OnBgmDownloadCallbackEvent(AudioClip audioClip);

    public GameObject uiCanvas;
    public SpriteLateUpdater playerHelmetLateUpdater;
    public SpriteLateUpdater playerBodyLateUpdater;

    void Start() {
        SceneSingleton<GameDataParser>.Instance.StartLoadingSequence(OnLoadAll);
    }

    private void OnLoadAll() {
        var playerHelmetResouceName = "Player/Helmets/" + Global.Instance.helmetIdForResourceLoad;
        playerHelmetLateUpdater.Load(playerHelmetResouceName);

        var playerBodyResouceName = "Player/Bodies/" + Global.Instance.playerId;
        playerBodyLateUpdater.Load(playerBodyResouceName);

        SceneSingleton<StaffRollManager>.Instance.Init();

        // When music is already playing, it keeps running rather than being restarted.
        if(!SoundManager.Instance.isMusicPlaying) {
            OnDownloadBgm();
        }
    }

    public void OnDownloadBgm() {
        var url = "bgm_staffroll".ToLower() + ".assetbundle";

        StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(url, OnFinishDownloadBgm));
    }

    private void OnFinishDownloadBgm() {
        var assetbundle = AssetBundleLoader.ExtractAsset<AudioClip>("bgm_staffroll");
        // The clip is taken out before the bundle is unloaded.
        AssetBundleLoader.UnloadLoadedAssetbundle();

        SoundManager.Instance.PlayMusic(assetbundle, 0);
    }

    public void DownloadBgm() {
        var url = "bgm_staffroll".ToLower() + ".assetbundle";

        StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(url, OnFinishDownloadBgm));
    }
}
