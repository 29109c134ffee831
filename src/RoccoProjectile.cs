/*
 * Projectile that spins while flying and, on death, stops moving and plays an explosion animation.
 */
using UnityEngine;

public class RoccoProjectile : Projectile
{
    public Animator animator;

    public override void PostInit()
    {
        animator.SetTrigger(MetaData.Rocco_Projectile_FlySpin_Trigger);
    }

    protected override void StartDie()
    {
        this.isEnableMove = false;
        animator.SetTrigger(MetaData.Rocco_Projectile_Explosion_Trigger);
    }
}
