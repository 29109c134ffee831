/*
 * Builds one BossRushMenuButton per boss rush entry the first time the panel is shown and
 * refreshes their leaderboards one after another. RefreshNextLeaderboard is passed as each
 * button's completion callback and advances a shared enumerator over the button list, so only one
 * request runs at a time. Reopening skips creation, resets each button to loading and restarts the
 * chain.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using GarageKit;
using CodeStage.AntiCheat.Storage;
using System.Security.Cryptography;
using Security;
using AssemblyCSharp;
using BestHTTP;
using OppClasses;
using UnityEngine.UI;

public class BossRushMenuPanel : MonoBehaviour
{
    public GameObject bossRushInfoObject;
    public Transform gridLayoutTransform;
    private bool isAlreadyOpen = false;
    private List<BossRushMenuButton> buttonList = new List<BossRushMenuButton>();
    /// <summary>
    /// Position in buttonList for the running refresh chain; replaced by StartRefreshLeaderboards
    /// on each start.
    /// </summary>
    private List<BossRushMenuButton>.Enumerator buttonEnumerator;

    void OnEnable()
    {
        GameObject go;
        BossRushMenuButton button;

        NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.BossRush);
        if (isAlreadyOpen == true)
        {
            foreach (var data in buttonList)
            {
                data.InitLeaderboard();
            }
            StartRefreshLeaderboards();
            return;
        }
        else
        {
            foreach (var data in GameData.Instance.m_dicBossRush)
            {
                go = Instantiate(bossRushInfoObject);
                go.transform.SetParent(gridLayoutTransform, false);
                button = go.GetComponent<BossRushMenuButton>();
                buttonList.Add(button);
                button.Init(data.Key);
            }
        }
        StartRefreshLeaderboards();

        // Shown only while the global flag is unset; the flag is set and saved before the 2.5
        // second description popup appears.
        if (Global.Instance.isOpenBossRushMenu == false)
        {
            Global.Instance.isOpenBossRushMenu = true;
            Global.Instance.SaveResources();
            SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup(GameData.Instance.texts["Popup_BossRushDescription"], 2.5f);
        }

        isAlreadyOpen = true;
    }
    public void OnDisable()
    {
        StopAllCoroutines();

        if (SceneSingleton<MainMenuManager>.hasInstance)
        {
            SceneSingleton<MainMenuManager>.Instance.RefreshEtcTabMark();
        }
    }
    private void StartRefreshLeaderboards()
    {
        buttonEnumerator = buttonList.GetEnumerator();
        RefreshNextLeaderboard();
    }
    private void RefreshNextLeaderboard()
    {
        // Ends the chain once the panel is inactive; the next OnEnable starts a fresh one.
        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (buttonEnumerator.MoveNext())
        {
            buttonEnumerator.Current.RefreshLeaderboard(RefreshNextLeaderboard);
        }
    }
}
