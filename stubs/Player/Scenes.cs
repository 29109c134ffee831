// The player's scene table: each scene the game loads, with the game's manager classes in it ("A+B": one object
// carrying both, where a manager reads the other from its own object).
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string First = "Logo";

    public static void Register()
    {
        SceneManager.RegisterScene("Logo", "LogoLoadManager", "LogoManager", "LogoController");
        SceneManager.RegisterScene("LoadingScene", "LoadingSceneManager");
        SceneManager.RegisterScene("Title", "TitleLoadManager", "TitleManager");
        SceneManager.RegisterScene("MainMenu", "MainMenuLoadManager+AtlasContainer", "MainMenuManager", "MainMenuPopupManager",
            "ShopMenuPanel", "WeaponBuyPanel", "ItemSellPanel");
        SceneManager.RegisterScene("CutScene", "CutSceneLoadManager", "CutSceneManager", "CutScene", "CutSceneNarration", "ChapterTitle", "Cutscene7StaffRoll");
        SceneManager.RegisterScene("GamePlay", "StageLoadManager", "StageManager", "StagePopupManager", "TutorialManager", "WeaponManager", "ItemManager",
            "CameraManager", "TimeScaleManager", "ExplosionManager", "ComboTextPanel", "CriticalTextPanel", "SocialManager");
        SceneManager.RegisterScene("GameResult", "GameResultLoadManager+AtlasContainer", "GameResultManager", "GameResultPopupManager");
        SceneManager.RegisterScene("BonusStage", "BonusStageLoadManager+AtlasContainer", "BonusStageManager");
        SceneManager.RegisterScene("StaffRoll", "StaffRollLoadManager", "StaffRollManager", "StaffRollController");
    }
}
