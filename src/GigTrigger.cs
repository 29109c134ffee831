/*
 * Starts the gig's fire when hit, unless the hit info is clear; it always returns false.
 */
using UnityEngine;

public class GigTrigger : BaseObject
{
    public GigController gigController;

    public override bool OnHit(HitInfo info)
    {
        if (info.isClear)
            return false;
        
        gigController.StartFire();
        return false;
    }
}
