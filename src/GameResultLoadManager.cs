/*
 * Prepares the game result scene. After GameDataParser's loading sequence finishes, it loads the
 * current player's helmet and body sprites and the helmet and item icon atlases, then starts
 * GameResultManager. Sprite lookups and the on-demand bonus stage thumbnail atlas go through the
 * attached AtlasContainer.
 */
using UnityEngine;

public class GameResultLoadManager : SceneSingleton<GameResultLoadManager>
{	
	public GameObject uiCanvas;

	public SpriteLateUpdater playerHelmetLateUpdater;
	public SpriteLateUpdater playerBodyLateUpdater;

	AtlasContainer atlasContainer;

	void Awake()
	{
		atlasContainer = GetComponent<AtlasContainer>();       
	}

	void Start()
	{		
		SceneSingleton<GameDataParser>.Instance.StartLoadingSequence(OnLoadAll);
	}

    void OnLoadAll()
    {
		LoadCurrentPlayerHelmet();
		LoadCurrentPlayerBody();

		atlasContainer.Load ("Ui/HelmetIcons", false);
		atlasContainer.Load ("Items/ItemIcons", false);

		SceneSingleton<GameResultManager>.Instance.Init();
    }
		
	public void LoadCurrentPlayerHelmet()
	{
		// The path is built from the helmet id Global keeps for resource loading, e.g.
		// "Player/Helmets/" plus that id.
		string path = "Player/Helmets/" + Global.Instance.helmetIdForResourceLoad;
		playerHelmetLateUpdater.Load(path);
	}

	public void LoadCurrentPlayerBody()
	{
		string path = "Player/Bodies/" + Global.Instance.playerId;
		playerBodyLateUpdater.Load(path);
	}

	public void LoadBonusStageThumbnails()
	{
		atlasContainer.Load ("Ui/BonusStageThumbnail", false);
	}

	public Sprite GetSprite(string atlasName, string spriteName)
	{
		return atlasContainer.GetSprite (atlasName, spriteName);
	}
}
