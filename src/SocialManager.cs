/*
 * Captures an end-of-stage picture pair and shares it: the player is rendered first through a
 * dedicated orthographic camera, the last-dead enemy 0.21 seconds later, and only then is a
 * screenshot marked available, which also shows the share button. SaveCombineScreenShot later
 * shows a canvas holding both images, renders that canvas's camera at full screen size and crops a
 * centred 270 by 270 square into a combined texture, running a completion callback.
 * ShareScreenShot writes the combined texture as a PNG to persistent storage and passes it to
 * NativeShare with localized text. The textures are static, created once on first use and
 * overwritten by each capture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class SocialManager : SceneSingleton<SocialManager> {
    public Camera screenShotCamera;

	public Canvas combineCanvas;
	public RawImage playerImage;
	public RawImage enemyImage;

	public GameObject shareButton;

    private static Texture2D _playerTexture;
    private static Texture2D _enemyTexture;
    private static Texture2D _combineTexture;
    private static Texture2D _recordingThumbnail = null;

    /// <summary>
    /// Raises the player capture 0.22 world units above the player's position.
    /// </summary>
    private readonly Vector3 playerScreenShotOffset = new Vector3(0.0f, 0.22f, 0.0f);

    bool _hasRecord;

	public bool hasRecord
	{
		get
		{
            return _hasRecord;
		}
		set
		{
            _hasRecord = value;
		}
	}

    bool _hasScreenShot;
    private bool _hasCombineScreenShot;

    public Action m_SaveCombineCompleteCallBack = null;

    /// <summary>
    /// The setter also toggles the share button, so every assignment keeps the button matching
    /// whether a capture pair exists.
    /// </summary>
    bool hasScreenShot
    {
        get
        {
            return _hasScreenShot;
        }
        set
        {
            _hasScreenShot = value;
            shareButton.gameObject.SetActive(hasScreenShot);
        }
    }

    private string _screenShotPath;

    private void Start()
    {
        _screenShotPath = Application.persistentDataPath + "/ScreenShotCombine.png";

        // Start clears the flags, hides the share button, drops any pending callback and disables
        // the capture camera.
        ReleaseHasScreenShot();
        ReleaseHasRecording();
    }

    void ScreenShotPlayer()
    {
        Vector3 pos = SceneSingleton<StageManager>.Instance.playerObject.transform.position + playerScreenShotOffset;
        // Copies the main camera's z so the capture camera sits at the same depth.
        pos.z = SceneSingleton<CameraManager>.Instance.mainCamera.transform.position.z;

        screenShotCamera.transform.position = pos;
        // A size of 0.6 frames the player closely; the player texture uses the 70 by 100 thumbnail
        // dimensions.
        screenShotCamera.orthographicSize = playerScreenSize;
        
        if (_playerTexture == null) 
        { 
            _playerTexture = new Texture2D(recordingThumbnailWidth, recordingThumbnailHeight, TextureFormat.RGBA32, false);
        }

        ScreenShot(_playerTexture);
    }
        
	public void StopRecording()
	{
	}

    void ReleaseHasScreenShot()
    {
        hasScreenShot = false;
        _hasCombineScreenShot = false;
        m_SaveCombineCompleteCallBack = null;
        screenShotCamera.enabled = false;
    }

    public void SaveScreenShot(Transform lastDeadEnemy)
    {
        // Both flags are cleared first, so a null enemy or a screen under 270 by 270 leaves
        // nothing shareable.
        hasScreenShot = false;
        _hasCombineScreenShot = false;

        if (lastDeadEnemy == null)
            return;

        if (!IsSupportedScreenShot())
            return;
        
        StartCoroutine(ScreenShotWidhDelay(lastDeadEnemy));
    }
  
    const float playerScreenShotDelay = 0.21f;
    const int playerImageSize = 270;
    const int playeImagerHeight = 270;
	const int recordingThumbnailWidth = 70;
	const int recordingThumbnailHeight = 100;

    const float cameraSize = 3f;

    const float playerScreenSize = 0.6f;

    /// <summary>
    /// Renders the camera once into a temporary render texture the size of the target and copies it
    /// back with ReadPixels. Apply is not called here; SaveCombineScreenShotWithDelay applies both
    /// textures before showing them. The camera is enabled only for this render and the render
    /// texture is destroyed afterwards.
    /// </summary>
    void ScreenShot(Texture2D targetTexture)
    {
        RenderTexture renderTexture = new RenderTexture(targetTexture.width, targetTexture.height, 24);
        screenShotCamera.enabled = true;
        screenShotCamera.targetTexture = renderTexture;
        RenderTexture.active = renderTexture;
        screenShotCamera.Render();
        targetTexture.ReadPixels(new Rect(0, 0, targetTexture.width, targetTexture.height), 0, 0);
        RenderTexture.active = null;
        screenShotCamera.targetTexture = null;
        screenShotCamera.enabled = false;
        UnityEngine.Object.Destroy(renderTexture);
    }

    const int enemyImageSize = 270;
    const int enemyImageHeight = 270;

    public void ShareScreenShot()
    {
        if (!hasScreenShot) 
        {
            return;
        }

        // The PNG at the fixed path is overwritten on every share.
        File.WriteAllBytes(_screenShotPath, _combineTexture.EncodeToPNG());

		string shareText = GameData.Instance.texts["SocialShare_Text"] + "\n" +
			GameData.Instance.texts["GooglePlay"] + ": " + GameData.Instance.m_etcInfo.storeUrlAndroid + "\n" + 
			GameData.Instance.texts["AppStore"] + ": " + GameData.Instance.m_etcInfo.storeUrlIos;

		new NativeShare().AddFile(_screenShotPath).SetTitle(GameData.Instance.texts["SocialShare_Title"]).SetSubject(GameData.Instance.texts["SocialShare_Subject"]).SetText(shareText).Share();
    }
        
	void ScreenShotEnemy(Transform lastDeadEnemy)
    {
        Vector3 pos = lastDeadEnemy.position;
        pos.z = SceneSingleton<CameraManager>.Instance.mainCamera.transform.position.z;

        screenShotCamera.transform.position = pos;
        // A size of 3 shows more of the enemy's surroundings than the player's 0.6.
        screenShotCamera.orthographicSize = cameraSize;

        if (_enemyTexture == null)
        {
            _enemyTexture = new Texture2D(enemyImageSize, enemyImageHeight, TextureFormat.RGBA32, false);
        }

        ScreenShot(_enemyTexture);
    }

    IEnumerator ScreenShotWidhDelay(Transform lastDeadEnemy)
    {
        ScreenShotPlayer();

        yield return new WaitForSeconds(playerScreenShotDelay);

        ScreenShotEnemy(lastDeadEnemy);

        // Set only after both captures, so the share button appears once the pair is complete.
        hasScreenShot = true;
    }
    
    const int combineImageSize = 270;
    const int combineImageHeight = 270;

	public Texture2D GetCombineTexture()
    {
		return _combineTexture;
    }

    IEnumerator SaveCombineScreenShotWithDelay()
    {
        this.combineCanvas.gameObject.SetActive(true);

        _playerTexture.Apply();

        _enemyTexture.Apply();

        playerImage.texture = _playerTexture;
        enemyImage.texture = _enemyTexture;

        // Waiting for end of frame lets the canvas draw with its new textures before the capture.
        yield return new WaitForEndOfFrame();
        if (_combineTexture == null) 
        { 
            _combineTexture = new Texture2D(combineImageSize, combineImageHeight, TextureFormat.RGBA32, false);
        }

        Camera cam = this.combineCanvas.worldCamera;
        cam.enabled = true;

        // Rendering at full screen size keeps the canvas laid out as on screen before the centre
        // is cropped.
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        cam.targetTexture = renderTexture;
        cam.Render();
        RenderTexture.active = renderTexture;

        // Despite its name this is the horizontal offset: on 1920 by 1080 it is (1920 - 270) * 0.5
        // = 825, and the next line gives (1080 - 270) * 0.5 = 405, so the crop is the centred
        // square.
        float halfHeight = (Screen.width - combineImageSize) * 0.5f;
        float halfWidth = (Screen.height - combineImageHeight) * 0.5f;

        _combineTexture.ReadPixels(new Rect(halfHeight, halfWidth, combineImageSize, combineImageHeight), 0, 0, false);

        _combineTexture.filterMode = FilterMode.Point;

        _combineTexture.Apply();

        cam.enabled = false;

        this.combineCanvas.gameObject.SetActive(false);

        RenderTexture.active = null;
        cam.targetTexture = null;
        UnityEngine.Object.Destroy(renderTexture);

        // Later calls to SaveCombineScreenShot run their callback at once without rendering again;
        // the stored callback is cleared so it runs once.
        _hasCombineScreenShot = true;

        if (m_SaveCombineCompleteCallBack != null)
        {
            m_SaveCombineCompleteCallBack();
        }
        m_SaveCombineCompleteCallBack = null;
    }

    /// <summary>
    /// Returns false when no capture pair exists, otherwise true. A second call while the coroutine
    /// runs replaces the stored callback.
    /// </summary>
    public bool SaveCombineScreenShot(Action saveCombineCompleteCallBack)
    {        
        if (!hasScreenShot) 
        {
            return false;
        }
        
        if (_hasCombineScreenShot) 
        {
            saveCombineCompleteCallBack();

            return true;
        }
                
        m_SaveCombineCompleteCallBack = saveCombineCompleteCallBack;

        StartCoroutine(SaveCombineScreenShotWithDelay());
                
        return true;
    }
    public IEnumerator StartRecordingWithDelay()
    {
        // IsSupportRecoding returns false, so this returns at this check.
        if (!IsSupportRecoding() || !Global.Instance.useRecording)
        {            
            yield break;
        }

        hasRecord = false;
    }

    public static bool IsSupportRecoding()
    {
        return false;
    }

    public static bool IsSupportedScreenShot()
    {
		// The screen must be at least 270 pixels each way, the size of the combine crop; 240 by
		// 320 returns false.
		if (Screen.width < playerImageSize || Screen.height < playeImagerHeight) 
		{
			return false;
		}
		
		return true;
    }

	public void ReleaseHasRecording()
	{
		hasRecord = false;
		StopRecording();
	}

	public Texture2D GetRecordingThumbnail()
	{
		StopRecording();

		return _recordingThumbnail;
	}

	public void OnOpenSocialButtonClick()
	{
        // The share popup opens only when a capture pair exists.
        if (hasScreenShot)
        {
            SceneSingleton<StagePopupManager>.Instance.ShowSocialSharePopup();
        }
	}
}
