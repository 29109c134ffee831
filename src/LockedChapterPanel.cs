/*
 * Opens the upper normal popup showing the Popup_BlockEnterChapter text whenever
 * OnLockedChapterPopup is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedChapterPanel : MonoBehaviour
{
    public void OnLockedChapterPopup()
    {
        SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperNormalPopup(GameData.Instance.texts["Popup_BlockEnterChapter"], false, null, null);
    }
}
