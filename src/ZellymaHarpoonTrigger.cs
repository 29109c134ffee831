using UnityEngine;

public class ZellymaHarpoonTrigger : BaseObject
{
    public ZellymaHarpoonController harpoonController;

    protected override void Awake()
    {
        Init();
    }

    /// <summary>
    /// Returns true when the hit id was already seen; primary and secondary hits are compared
    /// against separate id counters.
    /// </summary>
    private bool CheckHitId(HitInfo info)
    {
        if (info.IsPrimary)
            return info.HitId <= PrimaryHit.HitId;

        return info.HitId <= SecondaryHit.HitId;
    }

    /// <summary>
    /// Fires the harpoon at most once per hit id and always returns false.
    /// </summary>
    public override bool OnHit(HitInfo info)
    {
        if (info.isShield)
            return false;

        if (CheckHitId(info))
            return false;

        SaveHitId(info);

        harpoonController.StartFire();
        return false;
    }
}
