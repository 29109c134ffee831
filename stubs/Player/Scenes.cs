// The player's scene table: each scene the game loads, with the game's manager classes in it ("A+B": one object
// carrying both, where a manager reads the other from its own object; "Holder.field=A": A put in that field of the
// scene's object carrying Holder, hidden when the field is a GameObject: a panel that a tab button shows; "P/A": A under
// a parent object P; "-A": A starts hidden; "A[x,y]": A's pools hold the prefabs x and y, which the game asks for by name).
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
            "MainMenuManager.bonusStageHorizontalButton.targetGameObject=ArcadeRoomPanel",
            "SachikaCouponButton+HorizontalScroller", "SachikaCouponButton.targetGameObject=SachikaCouponPanel", "AchievementButton", "DifficultyButton");
        SceneManager.RegisterScene("CutScene", "CutSceneLoadManager", "CutSceneManager", "CutScene", "CutSceneNarration", "ChapterTitle", "Cutscene7StaffRoll");
        SceneManager.RegisterScene("GamePlay", "StageLoadManager", "StageManager", "StagePopupManager", "TutorialManager", "WeaponManager", "ItemManager",
            "cameraParent/CameraManager+Camera+Grayscale+NoiseAndScratches+ColorCorrectionCurves+Glitch", "TimeScaleManager", "ExplosionManager[HitExplosion,MovingExplosion,TrailExplosion,CircleExplosion,CircleExplosion_Small,BigCircleExplosion,StickBombExplosion,SubLargeExplosion,SubSmallExplosion]", "ComboTextPanel", "CriticalTextPanel", "SocialManager", "-PoisonTimerManager",
            "StageManager.pausePopupPanelObject=PausePopupPanel", "StageManager.finishTimerPanel=FinishTimer");
        SceneManager.RegisterScene("GameResult", "GameResultLoadManager+AtlasContainer", "GameResultManager", "GameResultPopupManager");
        SceneManager.RegisterScene("BonusStage", "BonusStageLoadManager+AtlasContainer", "BonusStageManager");
        SceneManager.RegisterScene("StaffRoll", "StaffRollLoadManager", "StaffRollManager", "StaffRollController");
    }
}
