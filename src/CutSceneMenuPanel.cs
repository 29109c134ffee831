/*
 * Builds the cutscene menu the first time it is enabled. It loads the thumbnails and sets up the
 * prologue button. Then it creates one button under the grid for each chapter that has a cutscene
 * id and has already been played. Later enables only refresh the NEW marks on the buttons built
 * before. Disabling asks the main menu manager to refresh its tab mark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutSceneMenuPanel : MonoBehaviour
{
    public GameObject cutsceneInfoObject;
    public CutSceneMenuButton prologueButton;
    public GridLayoutGroup gridLayoutGroup;

    /// <summary>
    /// Guards the one-time build so that re-enabling doesn't create duplicate buttons.
    /// </summary>
    private bool _isInitialized = false;
    /// <summary>
    /// Holds only the created chapter buttons, so refreshes never touch the prologue button.
    /// </summary>
    List<CutSceneMenuButton> _cutScenes = new List<CutSceneMenuButton>();

    private void OnEnable()
    {
        if (_isInitialized)
        {
            foreach (var item in _cutScenes)
            {
                item.RefreshNewMark();
            }
        }
        else
        {
            // Loaded before any Init call, because Init takes its sprites from this manager.
            SceneSingleton<MainMenuLoadManager>.Instance.LoadCutSceneThumbnails();

            // 最初にプロローグのカットシーンボタンを作成
            prologueButton.isPrologue = true;
            prologueButton.Init(null, string.Empty);

            // chapterInfoのカットシーンのあるものを上から生成する
            foreach (var item in GameData.Instance.m_dicChapter)
            {
                if (string.IsNullOrEmpty(item.Value.cutSceneId) == false)
                {
                    if (Global.Instance.IsPlayedCutScene(item.Key))
                    {
                        var cut = Instantiate(cutsceneInfoObject);
                        cut.transform.SetParent(gridLayoutGroup.transform, false);

                        var cutScene = cut.GetComponent<CutSceneMenuButton>();
                        cutScene.isPrologue = false;
                        _cutScenes.Add(cutScene);

                        cutScene.Init(item.Value, item.Key);
                    }
                }
            }

            // Runs after every button's Init has read its NEW state, so this first build still
            // shows the marks.
            NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.CutScene);

            // The cast truncates cell height plus spacing before the multiply. For example, 100.5
            // + 10 becomes 110; with 5 children and padding 20 the offset is 570.
            var y = (int)(gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y) * gridLayoutGroup.transform.childCount +
                gridLayoutGroup.padding.bottom;
            gridLayoutGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, y);

            _isInitialized = true;
        }
    }

    public void OnDisable()
    {
        // Skips the refresh when no MainMenuManager instance exists.
        if (SceneSingleton<MainMenuManager>.hasInstance == true)
        {
            SceneSingleton<MainMenuManager>.Instance.RefreshEtcTabMark();
        }
    }
}
