/*
 * Enables a set of 2D colliders whenever the object is enabled, then turns them all off once
 * lifeTime seconds of frame time have passed.
 */
using UnityEngine;

public class AutoOffEnableCollider2D : MonoBehaviour
{
    public Collider2D[] deactiveTargetColliderArray;
    public float lifeTime = 5;
    float backupLifeTime;

    void Update()
    {
        // A lifeTime of zero or less never starts the countdown, so the colliders then stay
        // enabled.
        if (this.backupLifeTime > 0)
        {
            this.backupLifeTime -= Time.deltaTime;
            if (this.backupLifeTime <= 0)
                for (int i = 0; i < deactiveTargetColliderArray.Length; i++)
                    deactiveTargetColliderArray[i].enabled = false;
        }
    }

    void Awake()
    {
        // Awake runs before the first OnEnable, so an unset or empty array falls back to every
        // Collider2D on this object before the enable loop needs it.
        if (this.deactiveTargetColliderArray == null || this.deactiveTargetColliderArray.Length == 0)
            this.deactiveTargetColliderArray = gameObject.GetComponents<Collider2D>();
    }
    public void OnEnable()
    {
        this.backupLifeTime = this.lifeTime;
        for (int i = 0; i < deactiveTargetColliderArray.Length; i++)
            deactiveTargetColliderArray[i].enabled = true;
    }
}
