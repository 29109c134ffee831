/*
 * Fills one stage entry in the stage selection list from GameData and the player's progress. An
 * unlocked stage shows its name, title bar, difficulty line, a new mark if it was never cleared,
 * and one medal per mission, with cleared missions using medalSprite. A locked stage is greyed out
 * and shows the disabled line sprite. Clicking the entry passes the stage id to MainMenuManager
 * and plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;


public class StageInfoPanel : MonoBehaviour
{
    // Inspector Settings

    public AudioClip          clickClip;

    public Text               floorText;
    public Text               stageNameText;
    public Image              stageTitleBarImage;
    public Image              stageLineImage;
    public Sprite[]           stageLineSpriteArray;
    public Sprite             stageLineDisabletSprite;
    public GameObject         newMarkObject;

    public GameObject         stageInfoMedalPrefab;
    public Sprite             medalSprite;
    public GameObject         medalGroup;

    public static readonly Color k_EnableTextColor  = new Color(0.85f, 0.85f, 0.85f, 1f);
    public static readonly Color k_DisableTextColor = new Color(0.25f, 0.25f, 0.25f);
    
    // Local

    Button                 mButton;
    string                 mStageId;
    string                 mStageKey;

    void Awake()
    {
        mButton     = GetComponent<Button>();
    }

    public void Load(string stageId, int difficultyIndex)
    {
        mStageId = stageId;

        // The key is used only to look up the title bar sprite. Above difficulty 0 it is stripped
        // by Utils.RemoveStageVersionString, while data lookups keep the full id.
        mStageKey = mStageId;

        if (difficultyIndex > 0)
        {
            mStageKey = Utils.RemoveStageVersionString(mStageId);
        }

        StageInfo stageInfo = GameData.Instance.m_dicStage[mStageId];

        floorText.text             = Utils.GetFloorString(stageInfo.stageLevel);
        stageNameText.text         = GameData.Instance.texts[stageInfo.stageNameDescription];
        stageTitleBarImage.sprite  = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/StageTitleBars", mStageKey);

        // Each Load adds another listener to the button.
        mButton.onClick.AddListener(OnButtonClicked);

        if (Global.Instance.CanEnterStage(stageInfo.unlockStageId))
        {
            stageNameText.color        = k_EnableTextColor;
            stageTitleBarImage.color   = Color.white;
            // The new mark appears only while the stage's total clear count is 0.
            newMarkObject.SetActive(Global.Instance.GetStageTotalClearCount(stageId) == 0);

            // Clamps too-high indices to the last sprite, so 3 sprites and index 5 give index 2.
            // Negative indices are not clamped.
            if ((stageLineSpriteArray.Length - 1) < difficultyIndex)
            {
                difficultyIndex = stageLineSpriteArray.Length - 1;
            }

            stageLineImage.sprite      = stageLineSpriteArray[difficultyIndex];

            GameObject obj;
            int clearCount = Global.Instance.GetStageMissionClearCount(stageId);
            // Medals are added under medalGroup on every Load, and existing children are not
            // removed.
            for (int i = 0; i < GameData.Instance.m_dicStage[stageId].missionId.Length; i++)
            {
                obj = Instantiate(stageInfoMedalPrefab);
                obj.transform.SetParent(medalGroup.transform, false);

                // Same as i < clearCount: with 3 missions and 2 clears, the first two medals get
                // medalSprite and the third keeps the prefab's sprite.
                if (i <= clearCount-1)
                {
                    obj.GetComponent<Image>().sprite = medalSprite;
                }
            }
            
        }
        else
        {
            newMarkObject.SetActive(false);
            stageNameText.color       = k_DisableTextColor;
            stageTitleBarImage.color  = k_DisableTextColor;
            stageLineImage.sprite     = stageLineDisabletSprite;
        }
    }

    void OnButtonClicked()
    {
        // The full stage id is sent, not the stripped sprite key.
        SceneSingleton<MainMenuManager>.Instance.StageSelected(mStageId);
        SoundManager.Instance.PlaySteadyEffect(clickClip);
    }
}
