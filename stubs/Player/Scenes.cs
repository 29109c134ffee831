// The player's scene table: each scene the game loads, with the game's manager classes in it ("A+B": one object
// carrying both, where a manager reads the other from its own object; "Holder.field=A": A put in that field of the
// scene's object carrying Holder, hidden when the field is a GameObject: a panel that a tab button shows).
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
            "ShopMenuPanel", "WeaponBuyPanel", "ItemSellPanel",
            "MainMenuManager.gameModeHorizontalButton=GameModeButton+HorizontalScroller", "GameModeButton.targetGameObject=GameModePanel",
            "MainMenuManager.bossRushHorizontalButton.targetGameObject=BossRushMenuPanel",
            "MainMenuManager.cutSceneHorizontalButton.targetGameObject=CutSceneMenuPanel",
            "SachikaCouponButton+HorizontalScroller", "SachikaCouponButton.targetGameObject=SachikaCouponPanel", "AchievementButton", "DifficultyButton");
        SceneManager.RegisterScene("CutScene", "CutSceneLoadManager", "CutSceneManager", "CutScene", "CutSceneNarration", "ChapterTitle", "Cutscene7StaffRoll");
        SceneManager.RegisterScene("GamePlay", "StageLoadManager", "StageManager", "StagePopupManager", "TutorialManager", "WeaponManager", "ItemManager",
            "CameraManager", "TimeScaleManager", "ExplosionManager", "ComboTextPanel", "CriticalTextPanel", "SocialManager");
        SceneManager.RegisterScene("GameResult", "GameResultLoadManager+AtlasContainer", "GameResultManager", "GameResultPopupManager");
        SceneManager.RegisterScene("BonusStage", "BonusStageLoadManager+AtlasContainer", "BonusStageManager");
        SceneManager.RegisterScene("StaffRoll", "StaffRollLoadManager", "StaffRollManager", "StaffRollController");
    }
}
