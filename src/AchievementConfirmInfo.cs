using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 업적 확인정보 컴포넌트.
/// </summary>
public class AchievementConfirmInfo : MonoBehaviour
{
    public Text nameText; ///< 업적 이름
    public Text descriptionText; ///< 업적에 대한 설명
    public Sprite rewardIconGold; ///< 골드를 표시할 아이콘
    public Sprite rewardIconPlatinumCoin; ///< 플래티넘 코인을 표시할 아이콘
    public Image rewardIcon; ///< 현재 설정된 보상 아이콘
    public Text rewardText; ///< 보상 텍스트
    public GameObject rewardObject; ///< 보상 오브젝트

    protected string achievementId;

    /// <summary>
    /// 업적 확인 창에 정보를 설정해주는 함수.
    /// </summary>
    /// <param name="achievementId"></param>
    public virtual void SetData(string achievementId)
    {
        this.achievementId = achievementId;

        nameText.text = AchievementManager.Instance.GetName(achievementId);
        descriptionText.text = AchievementManager.Instance.GetDescription(achievementId);
        // Indexing the dictionary throws if the id is missing from the game data.
        var achievementInfo = GameData.Instance.m_dicAchievement[achievementId];

        // A zero reward hides the reward row entirely.
        if (achievementInfo.reward == 0)
        {
            rewardObject.SetActive(false);
        }
        else
        {
            rewardObject.SetActive(true);
            // Group separators with no decimals, e.g. 12500 shows as "12,500".
            rewardText.text = achievementInfo.reward.ToString("#,##0");
            // Any key other than this one, including null, shows the gold icon.
            if (achievementInfo.rewardItemId == "PlatinumCoin")
            {
                rewardIcon.sprite = rewardIconPlatinumCoin;
            }
            else
            {
                rewardIcon.sprite = rewardIconGold;
            }
        }
    }
}
