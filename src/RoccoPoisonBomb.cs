using UnityEngine;

public class RoccoPoisonBomb : StickBomb
{
    public Animator animator;

    public override void Init(Vector3 position, Vector3 direction, float speed, float height = 0f, float heightSpeed = 0f, float angularSpeed = 0f)
    {
        base.Init(position, direction, speed, height, heightSpeed, angularSpeed);
        animator.SetTrigger(MetaData.Rocco_Projectile_FlySpin_Trigger);
    }

    /// <summary>
    /// Unlike the base bomb, death plays an explosion animation instead of ending at once; the
    /// m_IsDead guard keeps repeat calls from firing the callback or sound twice.
    /// </summary>
    protected override void StartDie()
    {
        if (m_IsDead)
        {
            return;
        }

        m_IsDead = true;

        if (startDieCallback != null)
        {
            startDieCallback(this);
            // Cleared after use so the callback runs at most once per life.
            startDieCallback = null;
        }

        SoundManager.Instance.PlayEffectNoOverlap(explosionClipArray[UnityEngine.Random.Range(0, explosionClipArray.Length)], 0.5f);

        animator.SetTrigger(MetaData.Rocco_Projectile_Explosion_Trigger);
    }
}
