/*
 * Relays events to scene singletons: both start methods call LogoLoadManager.OnStartGame, and both
 * logo-finish methods ask LogoManager for the next scene.
 */
using UnityEngine;

public class LogoController : MonoBehaviour
{
	public void OnStartGame()
	{
		SceneSingleton<LogoLoadManager>.Instance.OnStartGame();
	}

	public void OnFinishLogoAnimation()
	{
		SceneSingleton<LogoManager>.Instance.GotoNextScene();
	}

	public void StartGame()
	{
		SceneSingleton<LogoLoadManager>.Instance.OnStartGame();
	}

	public void FinishLogoAnimation()
	{
		SceneSingleton<LogoManager>.Instance.GotoNextScene();
	}
}
