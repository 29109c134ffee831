/*
 * Fills one entry of the cutscene menu with a label, a thumbnail and a NEW mark. On click it
 * records which cutscene to play and asks the scene loader to go to the cutscene scene. For a
 * chapter button, Init has to run before OnButtonClick, because Init stores the chapter data that
 * the click reads. The prologue path uses fixed texts, sprite and cutscene id, and it stores no
 * chapter data.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// カットシーンボタンEX
/// </summary>
public class CutSceneMenuButton : MonoBehaviour
{
    /// <summary>
    /// Set before Init, because both Init and OnButtonClick check this to choose the fixed prologue
    /// data over chapter data.
    /// </summary>
    public bool isPrologue;

    /// <summary>
    /// カットシーン名
    /// </summary>
    public Text nameText;

    /// <summary>
    /// NEWマーク表示オブジェクト
    /// </summary>
    public GameObject newMark;

    /// <summary>
    /// themnail画像
    /// </summary>
    public Image thumbnail;

    private ChapterInfo _chapterInfo;
    private string _chapterId;

    private const string SpriteNameHeader = "Chapter_";
    private const string EpilogueCutSceneNameTextId = "EpilogueCutSceneName";

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="chapterInfo">チャプター情報</param>
    /// <param name="chapterId">表示するカットシーンのID</param>
    public void Init(ChapterInfo chapterInfo, string chapterId)
    {
        var sb = new StringBuilder();

        // This path returns before _chapterId is stored, so later RefreshNewMark calls leave the
        // prologue's NEW mark hidden.
        if (isPrologue)
        {
            sb.Append(GameData.Instance.texts["ChapterNumLongTextId_Prologue"]);
            sb.Append(" ");
            sb.Append(GameData.Instance.texts["ChapterName_Prologue"]);
            nameText.text = sb.ToString();

            thumbnail.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/CutsceneThumbnail", "Chapter_Prologue");

            newMark.SetActive(false);

            return;
        }

        // Hard chapters show one shared epilogue label instead of the description and name pair.
        if (chapterInfo.difficultyId == "Hard")
        {
            sb.Append(GameData.Instance.texts[EpilogueCutSceneNameTextId]);
        }
        else
        {
            sb.Append(GameData.Instance.texts[chapterInfo.chapterNameDescription]);
            sb.Append(" ");
            sb.Append(GameData.Instance.texts[chapterInfo.name]);
        }
        nameText.text = sb.ToString();

        _chapterInfo = chapterInfo;
        _chapterId = chapterId;

        // Must come after _chapterId is stored, otherwise RefreshNewMark returns early.
        RefreshNewMark();

        // The sprite name is the prefix plus the chapter id, e.g. id "3" gives "Chapter_3".
        thumbnail.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/CutsceneThumbnail", SpriteNameHeader + chapterId);
    }

    /// <summary>
    /// newマーク表示更新
    /// </summary>
    public void RefreshNewMark()
    {
        // An empty id (the prologue, or Init not yet run) leaves the mark unchanged.
        if (string.IsNullOrEmpty(_chapterId) == true)
        {
            return;
        }

        newMark.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.CutScene, _chapterId));
    }

    /// <summary>
    /// クリック時処理
    /// </summary>
    public void OnButtonClick()
    {
        if (isPrologue)
        {
            CutSceneLoadManager.targetCutSceneIdByMainMenu = "CutScene0";
        }
        else
        {
            // Reads the chapter data that Init stored.
            CutSceneLoadManager.targetCutSceneIdByMainMenu = _chapterInfo.cutSceneId;
        }

        GlobalUi.Instance.sceneLoader.GotoCutScene();
    }
}
