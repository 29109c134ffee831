using UnityEngine;

/// <summary>
/// 업적 버튼 관련 컴포넌트.
/// </summary>
public class AchievementButton : MonoBehaviour
{
    /// <summary>
    ///업적 버튼이 클릭 되었을 때 호출 되는 함수.
    ///업적 팝업을 띄우고, 팝업이 닫힐 때 ClosePopup이 호출되도록 한다.
    /// </summary>
    public void OnClick()
    {
        // ClosePopup is handed to the popup manager as the callback to run when the popup closes.
        SceneSingleton<MainMenuPopupManager>.Instance.ShowAchivementPopup(ClosePopup);
    }

    void ClosePopup()
    {
        // Both achievement badges are cleared together once the popup has been viewed.
        NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.AchievementComplete);
        NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.AchievementOpen);
        // The main menu may be gone by the time the popup closes.
        if(SceneSingleton<MainMenuManager>.hasInstance)
        {
            SceneSingleton<MainMenuManager>.Instance.RefreshAchievementMark();
        }
    }
}
