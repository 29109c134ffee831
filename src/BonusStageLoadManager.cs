/*
 * Loads the selected bonus stage and hands it to BonusStageManager. On Start it asks
 * GameDataParser to run its loading sequence with OnDownloadBonusStage as the callback, and it
 * plays the opening animation at the same time. OnDownloadBonusStage picks the asset bundle name
 * from the selected id and starts the coroutine that loads it. OnFinishDownloadBonusStage then
 * extracts the stage and controller prefabs, unloads the bundle and loads the thumbnail atlas.
 * When the opening animation ends, the stored prefabs go to BonusStageManager.Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BonusStageLoadManager : SceneSingleton<BonusStageLoadManager>
{
    public BonusStageLoadingImage openAnimation;
    public GameObject uiCanvas;

    private GameObject m_BonusStage;
    private GameObject m_BonusStageController;
    private AtlasContainer m_BonusStageAtlas;

    public string bonusStageId { get; private set; }

    void Awake()
    {
        m_BonusStageAtlas = GetComponent<AtlasContainer>();
    }

    void Start()
    {
        SceneSingleton<GameDataParser>.Instance.StartLoadingSequence(OnDownloadBonusStage);

        openAnimation.finishAnimation = FinishOpenAnimation;
        openAnimation.StartAnimation();
    }

    void FinishOpenAnimation()
    {
        SceneSingleton<BonusStageManager>.Instance.Init(m_BonusStage, m_BonusStageController);

        // The references are cleared once BonusStageManager has them, so this loader keeps no hold
        // on the prefabs.
        m_BonusStage = null;
        m_BonusStageController = null;
    }

    void OnFinishDownloadBonusStage()
    {
        m_BonusStage = AssetBundleLoader.ExtractAsset<GameObject>(bonusStageId);
        // The controller prefab's name is the stage id with "Controller" appended, so "WitchIdol"
        // gives "WitchIdolController".
        m_BonusStageController = AssetBundleLoader.ExtractAsset<GameObject>(bonusStageId + "Controller");

        // The bundle is unloaded only after both prefabs have been extracted from it.
        AssetBundleLoader.UnloadLoadedAssetbundle();

        LoadBonusStageThumbnails();

        openAnimation.GetComponent<AnimationLoopUtil>().enabled = false;
    }

    void OnDownloadBonusStage()
    {
        SoundManager.Instance.StopMusic(0.5f);

        bonusStageId = Global.Instance.selectedBonusStageId;

        // The id is copied before Init runs, because Init builds the title sprite path from it.
        SceneSingleton<BonusStageManager>.Instance.bonusStageId = bonusStageId;

        string bundleName;

        // "WitchIdolInfinity" is loaded from the "witchidol.assetbundle" bundle. Any other id maps
        // to its lowercased name plus ".assetbundle", so "Foo" gives "foo.assetbundle".
        if (bonusStageId == "WitchIdolInfinity")
        {
            bundleName = "WitchIdol".ToLower() + ".assetbundle";
        }
        else
        {
            bundleName = bonusStageId.ToLower() + ".assetbundle";
        }

        StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(bundleName, OnFinishDownloadBonusStage));
    }

    void LoadBonusStageThumbnails()
    {
        m_BonusStageAtlas.Load("Ui/BonusStageThumbnail", false);
    }

    public Sprite GetSprite(string atlasName, string spriteName)
    {
        return m_BonusStageAtlas.GetSprite(atlasName, spriteName);
    }
}
