/*
 * Projectile that flies along its local y axis, hits any BaseObject it touches and keeps flying.
 * Init must run first and draws a hit id from the static WeaponManager.primaryBombId counter. A
 * successful hit locks out further hits and starts a slowed phase; Update moves the bullet, calls
 * OnDeactive above the map, and renews the id once attackInterval has passed.
 */
using UnityEngine;

public class SpacecraftSpecialBullet : SecondaryWeaponObject
{
    private int damage = 0;
    private float attackInterval = 0.0f;
    private int bulletId = 0;
    private bool isContactAttack = false;
    private bool isMoving = false;
    private float staySpeedRate = 0.0f;
    private float stayDuration = 0.0f;
    private float moveTime = 0.0f;
    private float stayTime = 0.0f;
    private Vector3 moveDirection = Vector3.zero;

    public SpacecraftSpecialBullet()
    {
    }

    public void Init(int damage, float attackInterval, float speed, float staySpeedRate, float stayTime, string weaponId)
    {
        Init(weaponId);
        this.damage = damage;
        // Only y is set, so Translate moves the bullet along its own up axis at speed units per
        // second.
        this.moveDirection.y = speed;
        this.staySpeedRate = staySpeedRate;
        this.attackInterval = attackInterval;
        this.moveTime = 0.0f;
        this.stayTime = 0.0f;
        this.stayDuration = stayTime;
        this.isContactAttack = false;
        this.isMoving = false;
        WeaponManager.primaryBombId++;
        this.bulletId = WeaponManager.primaryBombId;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.isActiveAndEnabled)
        {
            if (other.CompareTag("ProjectileBoundary"))
            {
                OnDeactive();
            }
            else
            {
                // While the lock set by a hit is on, any contact other than the boundary is
                // ignored until Update clears it.
                if (this.isContactAttack)
                {
                    return;
                }
                BaseObject componentInParent = other.GetComponentInParent<BaseObject>();
                if (componentInParent != null)
                {
                    bool flag = componentInParent.OnHit(new HitInfo(this.damage, base.transform.position, Vector3.up, this.moveDirection.y * 0.1f, this.bulletId, this.m_WeaponId, true, false));
                    if (flag)
                    {
                        PlayExplosionSound();
                        this.isContactAttack = true;
                        // isMoving is cleared only by Init, so the slowed phase is timed once,
                        // from the first successful hit.
                        this.isMoving = true;
                        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.15f, 17f / 1000f, true);
                    }
                }
            }
        }
    }

    private void Update()
    {
        Vector3 position = base.transform.position;
        if (position.y > SceneSingleton<StageManager>.Instance.mapBounds.max.y)
        {
            OnDeactive();
        }
        if (this.isMoving)
        {
            this.stayTime += Time.deltaTime;
            // For stayDuration seconds after the first hit the speed is scaled by staySpeedRate,
            // e.g. speed 10 and rate 0.2 give 2 units per second, then full speed returns.
            if (this.stayTime > this.stayDuration)
            {
                base.transform.Translate(this.moveDirection * Time.deltaTime);
            }
            else
            {
                base.transform.Translate(this.moveDirection * Time.deltaTime * this.staySpeedRate);
            }
        }
        else
        {
            base.transform.Translate(this.moveDirection * Time.deltaTime);
        }
        if (this.isContactAttack)
        {
            this.moveTime += Time.deltaTime;
            // Once the lock has lasted longer than attackInterval it clears and a new id is drawn,
            // so the next trigger contact can hit again.
            if (this.moveTime > this.attackInterval)
            {
                this.moveTime = 0.0f;
                this.isContactAttack = false;
                WeaponManager.primaryBombId++;
                this.bulletId = WeaponManager.primaryBombId;
            }
        }
    }
}
