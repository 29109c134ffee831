/*
 * Scrolls a staff-roll RectTransform upward once OnPlayMusic starts it, and loads the background
 * music from an asset bundle at the same time. When the bottom of the last text rises past
 * disappearLineY, scrolling stops, the music fades out over one second and the cutscene manager
 * goes to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cutscene7StaffRoll : MonoBehaviour
{
	public string assetbundleBgmName;

	public float disappearLineY;
	public RectTransform moveTarget;
	public Text lastMoveTarget;
	public float moveSpeed = 2f;
	Vector2 anchordPos;
	bool activateMove;

	void Awake()
	{
		// Update adds its offset to this cached start position.
		anchordPos = moveTarget.anchoredPosition;
	}

	public void OnStopMusic(float fadeTime)
	{
		SoundManager.Instance.StopMusic(fadeTime);
	}

	void OnDownloadBgm()
	{
		// For example, the name "Ending" gives the file name "ending.assetbundle".
		string assetBundleFileName = this.assetbundleBgmName.ToLower() + ".assetbundle";

		StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(assetBundleFileName, OnFinishDownloadBgm));
	}

	void OnFinishDownloadBgm()
	{
		AudioClip audioClip = AssetBundleLoader.ExtractAsset<AudioClip>(this.assetbundleBgmName);
		AssetBundleLoader.UnloadLoadedAssetbundle();

		SoundManager.Instance.PlayMusic(audioClip, 0f);
	}

	void Update()
	{
		if (!activateMove)
			return;

		anchordPos.y += moveSpeed * Time.deltaTime;
		moveTarget.anchoredPosition = anchordPos;

		// The bottom edge of the last text is the container's y plus the text's own y, minus its
		// preferred height.
		if (moveTarget.anchoredPosition.y +
			lastMoveTarget.rectTransform.anchoredPosition.y -
			lastMoveTarget.preferredHeight > disappearLineY)
		{
			// Cleared first so the menu transition fires only once.
			activateMove = false;
			SoundManager.Instance.StopMusic(1f);
			SceneSingleton<CutSceneManager>.Instance.GotoMainMenu();
		}
	}



	public void OnPlayMusic()
	{
		OnDownloadBgm();
		activateMove = true;
	}
}
