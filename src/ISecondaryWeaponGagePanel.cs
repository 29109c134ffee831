/// <summary>
/// The panel that shows a secondary weapon's remaining uses or fuel, as a gauge or as slots.
/// </summary>
public interface ISecondaryWeaponGagePanel
{
    float maxGage { get; set; }

    float gage { get; set; }

    void Init();

    void SetGageBar();

    void Show(bool show);
}
