using UnityEngine;
using UnityEngine.UI;

public class ChapterTitle : MonoBehaviour
{  
	public Text chapterNoText;
	public Text chapterNameText;

	public TextBlurFake chapterNoBlur;
	public TextBlurFake chapterNameBlur;

	System.Action m_completeCallback;

	#region init
    public void Init(System.Action completeCallback)
	{
		// Stored before any early return, since the skip path below calls it at once.
		m_completeCallback = completeCallback;

		gameObject.SetActive(true);

		// Only the cutscene scene uses the loaded chapter. Elsewhere chapter "1" is always shown.
		if (GlobalUi.Instance.sceneLoader.currentSceneName == "CutScene")
		{
			if (Global.Instance.IsPlayedPrologue())
			{
				var chapterData = GameData.Instance.m_dicChapter[SceneSingleton<CutSceneLoadManager>.Instance.chapterId];
				// << NewData: Chapter Info Modify
				if (string.IsNullOrEmpty(chapterData.textIdHelpChapterInfoUseKey))
				{
					// A chapter with no help-info key skips the title. The callback runs and the
					// blur is never started.
					OnFinishChapterTitle();
					return;
				}
				// >> NewData: Chapter Info Modify
				var helpChapterData = GameData.Instance.m_dicChapter[chapterData.textIdHelpChapterInfoUseKey];
				// << NewData: localizing li
				// << NewData: Chapter Info Modify
				chapterNoText.text = GameData.Instance.texts[helpChapterData.chapterNameDescription];
				chapterNameText.text = GameData.Instance.texts[helpChapterData.name];
				// >> NewData: Chapter Info Modify
				// >> NewData: localizing li
			}
			else
			{
				// << NewData: localizing li
				// << NewData: prologue title text
				chapterNoText.text = GameData.Instance.texts["ChapterNumLongTextId_Prologue"];
				chapterNameText.text = GameData.Instance.texts["ChapterName_Prologue"];
				// >> NewData: prologue title text
				// >> NewData: localizing li
			}
		}
		else
		{   // in residence
			// << NewData: Chapter Info Modify
			var chapterData = GameData.Instance.m_dicChapter["1"];
			// << NewData: localizing li
			chapterNoText.text = GameData.Instance.texts[chapterData.chapterNameDescription];
			chapterNameText.text = GameData.Instance.texts[chapterData.name];
			// >> NewData: localizing li
			// >> NewData: Chapter Info Modify
		}

		chapterNoBlur.Init();
		chapterNameBlur.Init();
	}

	void OnFinishChapterTitle()
	{
		m_completeCallback();
	}
	#endregion
}
