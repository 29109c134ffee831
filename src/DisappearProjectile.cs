/*
 * Makes a projectile die after a delay by playing an animator die trigger. The sprite is restored
 * when the projectile is disabled, so a reused instance starts with its original look.
 */
using UnityEngine;

public class DisappearProjectile : Projectile
{
    private Animator m_Animator;
    
    private Sprite m_DefaultSprite;
    
    public override void Init(Vector3 position, float angle, float speed, float rotationSpeed, bool invincible, float lifeDistance = 0.0f, bool isLookDirectionAtStart = false, bool isMoveRotateDirection = false)
    {
        // Zero is passed as the base life distance, and the caller's lifeDistance is used as a
        // delay in seconds before StartDie.
        base.Init(position, angle, speed, rotationSpeed, invincible, 0, isLookDirectionAtStart, isMoveRotateDirection);
        Invoke("StartDie", lifeDistance);
    }
    protected override void Awake()
    {
        base.Awake();
        m_Animator = GetComponent<Animator>();
        m_DefaultSprite = this.bodyTransform.GetComponent<SpriteRenderer>().sprite;
    }
    protected override void OnDisable()
    {
        base.OnDisable();

        // Puts back the sprite saved in Awake, in case the die animation changed it before the
        // object was disabled.
        this.bodyTransform.GetComponent<SpriteRenderer>().sprite = m_DefaultSprite;
    }
    protected override void StartDie()
    {
        m_Animator.SetTrigger(MetaData.DieState);
    }
}
