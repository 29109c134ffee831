/*
 * Level-up popup. It parses the new level from the first value and shows it, or the max label at
 * the top level. It adds the new fuel cap when that rose from the previous level, lists any gold
 * or coin reward, then plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultLevelUpPopupPanel : BasePopup {
    public AudioClip openClip;

    public Text levelUpText;
    public GameObject rewardGroup;

    public GameObject goldRewardGroup;
    public Text goldText;
    public GameObject coinRewardGroup;
    public Text coinText;

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction=null, OnCancelCallbackEvent cancelCallbackFunction=null, params string[] values) {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        int level = int.Parse(values[0]);

        // The top level is the table count minus one. For example, 31 entries gives 30, so level
        // 30 or higher shows the max text.
        int maximumLevel = GameData.Instance.m_dicLevel.Count - 1;

        string displayLevelString;

        if (maximumLevel <= level) {
            displayLevelString = GameData.Instance.texts["MainUI_Max"];
        } else {
            displayLevelString = level.ToString();
        }

        var levelInfo = GameData.Instance.m_dicLevel[level];
        // This reads the previous level's entry, so level minus one must exist in the table.
        if (levelInfo.maxFuel == GameData.Instance.m_dicLevel[level - 1].maxFuel) {
            levelUpText.text = Utils.SelectPostPosition(string.Format(GameData.Instance.texts["GameResult_LevelUp"], displayLevelString));
        } else {
            levelUpText.text = Utils.SelectPostPosition(string.Format(GameData.Instance.texts["GameResult_LevelUp_FuelUp"], displayLevelString, levelInfo.maxFuel));
        }

        // The reward group appears if either reward is positive, and each sub-group is then
        // switched on or off on its own.
        if (levelInfo.goldReward > 0 || levelInfo.coinReward > 0) {
            rewardGroup.SetActive(true);

            if (levelInfo.goldReward > 0) {
                goldRewardGroup.SetActive(true);
                // Formats with thousands separators, so 12500 shows as 12,500.
                goldText.text = levelInfo.goldReward.ToString("#,##0");
            } else {
                goldRewardGroup.SetActive(false);
            }

            if (levelInfo.coinReward > 0) {
                coinRewardGroup.SetActive(true);
                coinText.text = levelInfo.coinReward.ToString("#,##0");
            } else {
                coinRewardGroup.SetActive(false);
            }
        } else {
            rewardGroup.SetActive(false);
        }

        SoundManager.Instance.PlayEffect(openClip);
    }
}
