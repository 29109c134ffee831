using UnityEngine;

public class ShopMenuPanel : MonoBehaviour
{

    /// <summary>
    /// 활성화시, 모든 이미지를 로드합니다
    /// </summary>
    void OnEnable()
    {
		SceneSingleton<MainMenuLoadManager>.Instance.LoadItemIcons();
    }
}
