/*
 * Runs the logo scene's startup and routes the player onward. Init starts the platform login and
 * records analytics and funnel events. GotoNextScene runs a coroutine that waits for GameData to
 * finish initializing, then does one of three things: it shows the agreements panel, shows the
 * agreement-update notice, or moves straight on. Both agreement buttons store the current update
 * version in Global, save it, and then call GotoNextSceneWithOutCheck. That method picks either
 * the title scene or the cut scene.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;


public class LogoManager : SceneSingleton<LogoManager>
{
    public GameObject logoControllerObject;
    public GameObject userAgreementsGroup;
    public Toggle termsToggle;
    public Toggle privacyToogle;

    public Image agreementsButtonImage;
    public Text agreementsButtonText;

    public GameObject userAgreementsUpdate;

    public void Init()
    {
        // Google Play 로그인을 시도합니다.
        NativeManager.Instance.StartLoginGameService();
        UnityAnalytics.Instance.CustomEvent("Logo");

		Global.Instance.SetFunnelStep(Global.FunnelStep.FtueStart);
    }

    public void OnDontAgreementClick()
    {
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["UserAgreements_DontAgreePopup"]);
    }

    public void GotoNextScene()
    {
        StartCoroutine(CheckAndGotoNextScene());
    }

    IEnumerator CheckAndGotoNextScene()
    {
        // Polls once per frame, because the popup texts and m_etcInfo that are read later come
        // from GameData.
        while (!GameData.Instance.isInitialized)
        {
            yield return null;
        }

        // The full agreement panel appears only for players who have not agreed yet and whose
        // country code is in the list. Everyone else falls through to the update-notice check.
        if ((!Global.Instance.userAgreements) && IsNeedUseAgreement())
        {
            logoControllerObject.SetActive(false);

            userAgreementsGroup.SetActive(true);

            // The agree button starts gray. OnChangeToggle turns it white only when both toggles
            // are on.
            SetAgreementsButtonVisual(false);

            GlobalUi.Instance.spectrum.ActivityEvent(string.Empty, "nx_terms_view", string.Empty);
        }
        else if (IsNeedShowUserAgreementUpdateVersion1())
        {
            logoControllerObject.SetActive(false);
            userAgreementsUpdate.SetActive(true);
        }
        else
        {
            GotoNextSceneWithOutCheck();
        }
    }

    /// <summary>
    /// This only changes colors and leaves the button clickable, so OnAgreementClick checks the
    /// toggles again itself.
    /// </summary>
    void SetAgreementsButtonVisual(bool likeEnable)
    {
        if (likeEnable)
        {
            agreementsButtonImage.color = Color.white;
            agreementsButtonText.color = Color.white;
        }
        else
        {
            agreementsButtonImage.color = Color.gray;
            agreementsButtonText.color = Color.gray;
        }
    }

    /// <summary>
    /// 약관이 필요한 국가인지 체크 합니다.
    /// </summary>
    bool IsNeedUseAgreement()
    {
        // The comparison is exact and case-sensitive, so a lower-case or empty code returns false.
        string countryCode = Utils.GetCountryCode();

        if (countryCode == "JP" || countryCode == "KR" || countryCode == "TW" || countryCode == "DE" || countryCode == "FR")
            return true;

        return false;
    }

    public void OnChangeToggle()
    {
        SetAgreementsButtonVisual(termsToggle.isOn && privacyToogle.isOn);
    }

    public void OnGotoTermsOfService()
    {
        Utils.GotoTermsOfService();
    }

    public void OnGotoTermsOfService_BasedOnLanguage()
    {
        Utils.GotoTermsOfService_BasedOnLanguage();
    }

    public void OnGotoPrivacyPolicy()
    {
        Utils.GotoPrivacyPolicy();
    }

    public void OnGotoPrivacyPolicy_BasedOnLanguage()
    {
        Utils.GotoPrivacyPolicy_BasedOnLanguage();
    }

    public void OnAgreementClick()
    {
        if (termsToggle.isOn && privacyToogle.isOn)
        {
            Global.Instance.userAgreements = true;
            // Storing the update version here means that, when that version is 1 or more, a player
            // who has just agreed will not see the update notice on a later launch.
            Global.Instance.userAgreementsUpdateVersion = GameData.Instance.m_etcInfo.userAgreementsUpdateVersion;
            // The save happens before the scene changes, so the agreement persists even if the
            // next scene fails.
            Global.Instance.SaveResources();

            GotoNextSceneWithOutCheck();

            GlobalUi.Instance.spectrum.ActivityEvent(string.Empty, "nx_terms_agree", string.Empty);
        }
        else // 필요한 약관을 동의해 주십시오.
        {
            GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["UserAgreements_CheckAgreePopup"]);
        }
    }

    public void OnAgreementUpdateClick()
    {
        Global.Instance.userAgreementsUpdateVersion = GameData.Instance.m_etcInfo.userAgreementsUpdateVersion;
        Global.Instance.SaveResources();
        GotoNextSceneWithOutCheck();
    }

    /// <summary>
    /// Returns true only when three conditions all hold: the cutoff has not passed, the stored
    /// update version is below 1, and the language is one of the four listed.
    /// </summary>
    bool IsNeedShowUserAgreementUpdateVersion1()
    {
        var elapsedTimeSpan = Utils.GetElapsedTime(new System.DateTime(2018, 6, 15, 0, 0, 0, System.DateTimeKind.Utc));

        // Once the span measured from the fixed UTC instant is positive in days, the notice is
        // never shown again.
        if (elapsedTimeSpan.TotalDays > 0)
            return false;

        if (Global.Instance.userAgreementsUpdateVersion >= 1)
            return false;

        // 이 언어에서만 표시 됨. (영어/프랑스어/독일어/일본어)
        switch (Global.Instance.language)
        {
            case SystemLanguage.English:
            case SystemLanguage.French:
            case SystemLanguage.German:
            case SystemLanguage.Japanese:
                return true;
        }

        return false;
    }

    /// <summary>
    /// A player who has already played the prologue goes to the title. Otherwise the main-menu cut
    /// scene target is cleared before the cut scene scene loads.
    /// </summary>
    void GotoNextSceneWithOutCheck()
    {
        if (Global.Instance.IsPlayedPrologue())
        {
            GlobalUi.Instance.sceneLoader.GotoTitle();
        }
        else
        {
            CutSceneLoadManager.targetCutSceneIdByMainMenu = string.Empty;
            GlobalUi.Instance.sceneLoader.GotoCutScene();
        }
    }

    public void OnSkipButton()
    {
        // Skip is ignored until data is ready. It also does nothing if the prologue has not been
        // played.
        if (!GameData.Instance.isInitialized)
            return;

        if (Global.Instance.IsPlayedPrologue())
            GlobalUi.Instance.sceneLoader.GotoTitle();
    }
}
