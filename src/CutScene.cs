using UnityEngine;

public class CutScene : MonoBehaviour
{
	#region inspector
	// << NewData: localizing li
	[Header("TextId")]
	public string[] narrationTextIdArray;
	// >> NewData: localizing li

	// << NewData: CutScene BGM
	[Header("Music")]
	public string assetbundleBgmName;
	// >> NewData: CutScene BGM

	#endregion

	#region common
	// called by Animation Event
	public void OnFinishCut()
	{
		// Passes this cut's text ids to the manager, which shows the narration lines.
		SceneSingleton<CutSceneManager>.Instance.StartNarration(narrationTextIdArray);
	}
	#endregion

	#region last cut

	// << NewData: CutScene BGM
	void OnFinishDownloadBgm()
	{
		var bgm = AssetBundleLoader.ExtractAsset<AudioClip>(assetbundleBgmName);
		// The bundle is unloaded once the clip has been extracted, before the clip is played.
		AssetBundleLoader.UnloadLoadedAssetbundle();
		SoundManager.Instance.PlayMusic(bgm, 0.0f);
	}
	// >> NewData: CutScene BGM

	void OnDownloadBgm()
	{
		// The bundle file name is the lowercased name plus ".assetbundle", but the clip is
		// extracted by the name as given.
		string fileName = assetbundleBgmName.ToLower();
		fileName += ".assetbundle";

		StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(fileName, OnFinishDownloadBgm));
	}

	public void OnGotoMainMenu()
	{
		SceneSingleton<CutSceneManager>.Instance.GotoMainMenu();
	}

	// << NewData: CutScene BGM
	// 컷씬에 BGM
	public void OnPlayMusic()
	{
		// Music starts only after the bundle has loaded or downloaded.
		OnDownloadBgm();
	}
	// >> NewData: CutScene BGM

	// << NewData: CutScene BGM
	public void OnStopMusic(float fadeTime)
	{
		SoundManager.Instance.StopMusic(fadeTime);
	}
	// >> NewData: CutScene BGM

	public void OnNextCut()
	{
		SceneSingleton<CutSceneManager>.Instance.GoNextCutScene();
	}
	#endregion
}
