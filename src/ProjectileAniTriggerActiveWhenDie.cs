/*
 * A projectile that drives an Animator: PostInit fires Active, and StartDie stops movement and
 * fires DieState without calling the base StartDie.
 */
using UnityEngine;

public class ProjectileAniTriggerActiveWhenDie : Projectile
{
    public Animator animator;

    public bool defaultRotationWhenDie = true;

    public override void PostInit()
    {
        this.animator.SetTrigger(MetaData.Active);
    }

    protected override void StartDie()
    {
        this.isEnableMove = false;
        this.animator.SetTrigger(MetaData.DieState);
        if(this.defaultRotationWhenDie) {
            base.transform.localRotation = Quaternion.identity;
        }
    }
}
