/*
 * Starts the title scene by preparing the fade and loading game data. When loading finishes, it
 * initialises the title screen and notifies the global UI.
 */
using UnityEngine;

public class TitleLoadManager : SceneSingleton<TitleLoadManager> {

	public GameObject uiCanvas;

	void Start()
	{
		GlobalUi.Instance.sceneLoader.PrepareFadeIn();
		SceneSingleton<GameDataParser>.Instance.StartLoadingSequence(OnFinishDownloadGameData);
	}
	
	void OnFinishDownloadGameData()
	{
		SceneSingleton<TitleManager>.Instance.Init();	
		GlobalUi.Instance.TitleSceneLoaded();
	}

}
