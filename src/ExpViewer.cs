/*
 * Shows the player's level and an experience gauge, animating from the level and experience last
 * shown up to the values now in Global. The static fields outlive each instance, so a later viewer
 * resumes where the previous one stopped. Once GameData is initialized and startDelay has passed,
 * Update does its setup once; later steps are driven by the gauge's completion callback, which
 * steps through each gained level.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GageScaleController))]
public class ExpViewer : MonoBehaviour {
    /// <summary>
    /// Level the gauge currently displays, which can lag behind Global.Instance.level until the
    /// level-up animation catches up.
    /// </summary>
    public static int level = 1;
    private static bool onSetValue = true;

    private static int maxExp;

    private static int minExp;

    public Text levelText;
    private GageScaleController scaleController;
    private bool isSetting;
    private float acumTime;
    public float startDelay = 1;

    void Awake()
    {
        scaleController = GetComponent<GageScaleController>();
    }

    void Update()
    {
        // isSetting is set once setup has run, so after that the gauge callbacks drive all further
        // updates.
        if (isSetting || !GameData.Instance.isInitialized)
            return;

        if (acumTime < startDelay)
        {
            if (acumTime == 0)
            {
                if (onSetValue)
                {
                    levelText.text = GameData.Instance.texts["Level"] + Global.Instance.level;
                }
                else
                {
                    levelText.text = GameData.Instance.texts["Level"] + level;
                }
                // Shows the static progress stored from the last run: with minExp 100, maxExp 175
                // and nextExp 250 this draws 75/150, a half-full bar.
                scaleController.SetValue(maxExp - minExp,
                 GameData.Instance.m_dicLevel[level].nextExp - minExp, false);
            }

            // 숫자 표시랑 다르게 로딩창 사라지고 시작할때의 레벨 보여주기
            acumTime += Time.deltaTime;
            return;
        }

        if (onSetValue)
        {
            level = (int)Global.Instance.level;
            maxExp = (int)Global.Instance.exp;
            // The experience at the start of the current level is the previous level's nextExp, so
            // m_dicLevel needs an entry for level - 1.
            minExp = GameData.Instance.m_dicLevel[level - 1].nextExp;
            scaleController.SetValue(0, false);
        }
        else
        {
            scaleController.SetValue(maxExp - minExp, GameData.Instance.m_dicLevel[level].nextExp - minExp, false);
        }

        isSetting = true;

        onSetValue = false;
        SetViewer();

    }

    // 레벨 및 EXP 표시 부분 초기화
    void SetViewer()
    {
        // 레벨이 현재 레벨보다 높을 경우 경험치 애니메이션 제거
        if (level == (int)Global.Instance.level)
        {
            maxExp = (int)Global.Instance.exp;
            scaleController.OnAniComplete = null;

            // text 및 게이지 표시
            SetAnimation();
        }
        else
        {
            // When levels were gained, the bar fills completely and GageAniComplete chains to the
            // next level; the linear speed keeps each fill steady.
            scaleController.OnAniComplete = GageAniComplete;
            scaleController.UseAccelAnimation = false;

            // 최대 경험치로 게이지 만들기
            maxExp = GameData.Instance.m_dicLevel[level].nextExp;

            // text 및 게이지 표시
            SetAnimation();
        }
    }

    void SetAnimation()
    {
        float tMax = maxExp - minExp;
        float tMin = GameData.Instance.m_dicLevel[level].nextExp - minExp;

        scaleController.SetValue(tMax, tMin, true);

        // At the last level index, the bar is drawn full and max-level text replaces the level
        // number.
        if (GameData.Instance.m_dicLevel.Count - 1 == level)
        {
            levelText.text = GameData.Instance.texts["MainUI_MaxLevel"];
            scaleController.SetValue(tMin, tMin, true);
        }
        else
        {
            levelText.text = GameData.Instance.texts["Level"] + level;
            scaleController.SetValue(tMax, tMin, true);
        }
    }

    void GageAniComplete()
    {
        // Advances the shown level, empties the bar without animation and restarts SetViewer until
        // the shown level matches Global.
        level++;
        minExp = GameData.Instance.m_dicLevel[level - 1].nextExp;
        scaleController.OnAniComplete = null;
        scaleController.UseAccelAnimation = true;
        scaleController.SetValue(0, false);
        SetViewer();
    }
}
