/*
 * Runs the logo scene. The animator is held off in Awake and switched on in Start. OnStartGame
 * starts loading the game data, and once that finishes LogoManager is initialised.
 */
using UnityEngine;

public class LogoLoadManager : SceneSingleton<LogoLoadManager>
{
	public GameObject uiCanvas;

	public Animator logoAnimator;

    private void Awake()
    {
        logoAnimator.enabled = false;
    }

    private void Start()
    {
        logoAnimator.enabled = true;
    }

    public void OnStartGame()
	{
		GameDataParser.Instance.StartLoadingSequence(OnFinishDownloadGameData);
	}

	void OnFinishDownloadGameData()
	{
		LogoManager.Instance.Init();
	}
	
}
