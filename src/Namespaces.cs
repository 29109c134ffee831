// Namespaces that `using` lines import and nothing else declares. No file takes a name from
// them; the empty declarations only let those using lines compile.

// BossRushMenuPanel, BossRushMenuButton, ButtonInteractiveSetByMenuDialogue, CheatButton, ChapterBarPanel
namespace AssemblyCSharp { }

// BossRushMenuPanel, BossRushMenuButton, ButtonInteractiveSetByMenuDialogue
namespace OppClasses { }

// BossRushMenuButton, ButtonInteractiveSetByMenuDialogue
namespace TitanSwapFairy.Base { }

// BossRushMenuPanel, BossRushMenuButton
namespace Security { }

// BossRushMenuButton (all three), CheatButton (OPS.Serialization)
namespace OPS.Serialization { }
namespace OPS.Serialization.Protobuf { }
namespace OPS.IAP { }

// BossRushMenuPanel, ButtonInteractiveSetByMenuDialogue
namespace GarageKit { }

// Item, UnlimitedFuelPanel
namespace CP { }

// Arma, ArmaShieldObject
namespace AlteVoUtils { }

// TutorialManager
namespace SmartMath { }

// MenuCommunicationPanel. This puts a namespace named Scene at the top level, so code there must
// write UnityEngine.SceneManagement.Scene in full rather than Scene.
namespace Scene.MainMenu.Communication { }

// MainMenuLoadManager
namespace GameDataEditor { }

// ItemManager
namespace GameDB.Ex { }

// SettingPopupPanel
namespace BalloonGameLibrary { }

// Global.Progress
namespace AsukaLibrary.Android { }
namespace BGTools.PopupSystem { }
namespace FyberDefine { }
namespace GameEnum { }

// Outside libraries' namespaces that using lines import and take nothing from (an empty namespace
// in the stand-in library would not reach this build): Arma, AutoDestructParticleSystem,
// BossRushMenuButton, BossRushMenuPanel, ButtonInteractiveSetByMenuDialogue, GPGameRequest,
// MaterialShopGreetingController, WeaponPanel
namespace UnityEngine.Assertions.Comparers { }
namespace UnityEngine.Rendering { }
namespace UnityEditor { }
namespace CodeStage.AntiCheat.Storage { }
namespace GoogleMobileAds.Api { }
namespace BestHTTP { }
namespace Kakera { }
namespace Ara { }
namespace I2.Loc { }
