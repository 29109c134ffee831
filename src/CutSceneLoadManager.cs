/*
 * Chooses which cut scene to play, loads its asset bundle and hands the built prefab to
 * CutSceneManager. Start prepares the fade-in and waits for GameDataParser's loading sequence.
 * OnDownloadCutScene then picks the id: a pending main-menu request first, else the current
 * chapter's cut scene once the prologue has been played, else "CutScene0". When the bundle is
 * ready, OnFinishDownloadCutScene instantiates the prefab under the canvas, unloads the bundle and
 * starts CutSceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CutSceneLoadManager : SceneSingleton<CutSceneLoadManager>
{
    public GameObject       uiCanvas;
    public string           cutSceneId { get; private set; }
    public string           chapterId { get; private set; }
    public bool             isCutSceneByMainMenu { get; private set; }

    // 메인 메뉴에서 다운 할 컷신
    public static string    targetCutSceneIdByMainMenu = string.Empty;

    void Start()
    {
        GlobalUi.Instance.sceneLoader.PrepareFadeIn();
        SceneSingleton<GameDataParser>.Instance.StartLoadingSequence(OnDownloadCutScene);
    }

    void OnDownloadCutScene()
    {
        // 메인 메뉴에서 컷신에 들어 온 경우
        if (!string.IsNullOrEmpty(targetCutSceneIdByMainMenu))
        {
            cutSceneId = targetCutSceneIdByMainMenu;
            // The static request is consumed here, so a later entry into this scene without a new
            // request takes the chapter path.
            targetCutSceneIdByMainMenu = string.Empty;
            chapterId = string.Empty;
            isCutSceneByMainMenu = true;

            Global.Instance.isViewCutSceneByMainMenu = true;
        }
        else
        {
            isCutSceneByMainMenu = false;
            Global.Instance.isViewCutSceneByMainMenu = false;

            // 프롤로그 플레이 했으면 Global의 id로 컷신을 로드한다
            if (Global.Instance.IsPlayedPrologue())
            {
                this.chapterId = Global.Instance.chapterId;
                this.cutSceneId = GameData.Instance.m_dicChapter[chapterId].cutSceneId;
            }
            else
            {
                this.chapterId = string.Empty;
                this.cutSceneId = "CutScene0";
            }
        }

        // Bundle names are the lowercased id, e.g. "CutScene0" gives "cutscene0.assetbundle".
        string assetBundleName = cutSceneId.ToLower() + ".assetbundle";
        StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(assetBundleName, OnFinishDownloadCutScene));
    }

    void OnFinishDownloadCutScene()
    {
        GameObject cutScenePrefab = AssetBundleLoader.ExtractAsset<GameObject>(cutSceneId);

        // 캔버스에 새로 추가되는 캔버스는 0번 자식으로 추가해준다
        Transform cutSceneGroupTransform = GameObject.Instantiate(cutScenePrefab).transform;
        cutSceneGroupTransform.SetParent(uiCanvas.transform, false);
        // Earlier siblings draw first, so the cut scene sits behind the canvas's other UI.
        cutSceneGroupTransform.SetAsFirstSibling();

        // Must be assigned before Init, which walks this transform's children.
        SceneSingleton<CutSceneManager>.Instance.cutSceneGroupTransform = cutSceneGroupTransform;

        AssetBundleLoader.UnloadLoadedAssetbundle();
        SceneSingleton<CutSceneManager>.Instance.Init();
    }
}
