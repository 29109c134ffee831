/*
 * Prepares the main menu scene. Awake caches the AtlasContainer, and Start hides the tab panel and
 * starts GameDataParser's loading sequence with OnLoadAll as the callback. OnLoadAll first moves
 * the player to the next difficulty when the current one's last stage has been cleared. It then
 * loads atlases and communication data, shows the tab panel again, and initializes sound and
 * MainMenuManager. All the loaders and GetSprite go through the cached container, so Awake must
 * run before any of them.
 */
using UnityEngine;
using GameDataEditor;

public class MainMenuLoadManager : SceneSingleton<MainMenuLoadManager>
{
    public GameObject uiCanvas;

    AtlasContainer atlasContainer;

    void Awake()
    {
        atlasContainer = GetComponent<AtlasContainer>();
    }

    void Start()
    {
        GlobalUi.Instance.sceneLoader.PrepareOpenDoor();

        // Kept hidden until OnLoadAll turns it back on after all data and atlases are loaded.
        SceneSingleton<MainMenuManager>.Instance.tabScrollPanel.gameObject.SetActive(false);

        SceneSingleton<GameDataParser>.Instance.StartLoadingSequence(OnLoadAll);
    }

    void OnLoadAll()
    {
        string defaultDifficulty = Global.Instance.difficultyId;
        // The indexer throws if the stored difficultyId is missing from m_dicDifficulty.
        string newDifficulty = GameData.Instance.m_dicDifficulty[defaultDifficulty].changeByClearedId;
        string lastStageId = GameData.Instance.GetLastStageIdInCurrentDifficulty();
        // Promotion requires three things: the player does not hold the new difficulty yet, the
        // current difficulty's last stage has been cleared at least once, and a next difficulty id
        // exists.
        if (!(Global.Instance.ContainDifficulty(newDifficulty)) &&
            Global.Instance.GetStageTotalClearCount(lastStageId) > 0 &&
            !string.IsNullOrEmpty(newDifficulty))
        {
            // The loop never breaks, so if several boss rushes match the last chapter, the one
            // enumerated last wins.
            foreach (string currentBossRushId in GameData.Instance.m_dicBossRush.Keys)
            {
                if (GameData.Instance.m_dicBossRush[currentBossRushId].chapterId == GameData.Instance.GetLastChapterId(defaultDifficulty))
                {
                    Global.Instance.isOpenBossRush = true;
                    Global.Instance.resultBossrushId = currentBossRushId;
                }
            }

            Global.Instance.StartNewDifficulty(newDifficulty);

            Global.Instance.SaveHelmets();
            Global.Instance.SaveWeapons();
            Global.Instance.SaveChapters();
            Global.Instance.SaveDifficulties();

            // If the flag is set at this point, it is cleared and the selected difficulty goes
            // back to the previous one before options are saved.
            if (Global.Instance.isDifficultyOpen)
            {
                Global.Instance.isDifficultyOpen = false;
                Global.Instance.SetDifficulty(defaultDifficulty);
            }
            Global.Instance.SaveOptions();
        }

        // The body is force-loaded, while the UI atlases below use the overload with isForceLoad
        // false.
        LoadPlayerBody(Global.Instance.playerId, true);
        LoadHelmetIcons();
        LoadWeaponIcons();
        LoadStageTitleBars();
        LoadBonusStageThumbnails();

        SceneSingleton<MainMenuManager>.Instance.communicationPanel.communicationController.Load();

        SceneSingleton<MainMenuManager>.Instance.tabScrollPanel.gameObject.SetActive(true);

        SoundManager.Instance.Init();

        SceneSingleton<MainMenuManager>.Instance.Init();
    }

    public void LoadPlayerHelmet(string helmetId, bool isForceLoad)
    {
        // The first argument is the atlas folder and the second is the full resource path, built
        // from the converted helmet id.
        string id = "Player/Helmets/" + Global.Instance.ConvertHelmetIdForResourceLoad(helmetId);
        atlasContainer.Load("Player/Helmets/", id, isForceLoad);
 }

    public void LoadPlayerBody(string playerId, bool isForceLoad)
    {
        string id = "Player/Bodies/" + playerId;
        atlasContainer.Load("Player/Bodies/", id, isForceLoad);
    }

    public void LoadHelmetIcons()
    {
        atlasContainer.Load("Ui/HelmetIcons", false);
    }

    public void LoadBonusStageThumbnails()
    {
        atlasContainer.Load("Ui/BonusStageThumbnail", false);
    }

    public void LoadWeaponIcons()
    {
        atlasContainer.Load("Ui/WeaponIcons", false);
    }

    public void LoadStageTitleBars()
    {
        atlasContainer.Load("Ui/StageTitleBars", false);
    }

    public void LoadItemIcons()
    {
        atlasContainer.Load("Items/ItemIcons", false);
    }

    public void LoadCutSceneThumbnails()
    {
        atlasContainer.Load("Ui/CutsceneThumbnail", false);
    }

    /// <summary>
    /// Returns whatever the container finds. The named atlas must already have been loaded through
    /// one of the methods above.
    /// </summary>
    public Sprite GetSprite(string atlasName, string spriteName)
    {
        return atlasContainer.GetSprite(atlasName, spriteName);
    }
}
