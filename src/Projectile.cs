/*
 * Moves a pooled projectile and handles its collisions. Init resets position, speed, direction and
 * body orientation, then calls PostInit for subclasses. Update either turns the whole transform,
 * which bends the path because Translate is local, or spins only bodyTransform. It then advances
 * along forward and, if a positive lifeDistance was given, counts it down and raises
 * OnLifeDistanceDie before StartDie. Triggers deal a fixed 1000 hit to BaseObjects tagged
 * targetTagName, and a ProjectileBoundary collider ends the projectile.
 */
using System;
using UnityEngine;

public class Projectile : BaseObject, ITriggerReceiver
{
    public delegate void LifeDistanceDieEvent(Projectile projectile);

    public string targetTagName = "PlayerHit";

    public string skipTagName = "Player";

    public Projectile.LifeDistanceDieEvent OnLifeDistanceDie;

    public bool isRandomFlipHorizontally;

    public bool isRandomFlipVertically;

    public Transform bodyTransform;

    protected float speed;

    protected float rotationSpeed;

    protected Vector3 forward;

    protected bool isCheckLifeDistance;

    protected float lifeDistance;

    protected bool isEnableMove;

    protected bool isMoveRotateDirection;

    protected const float halfValue = 0.5f;

    private Vector3 defaultScale;

    protected override void Awake()
    {
        base.Awake();
        // The scale seen on Awake is kept so SetDefauleScale can restore it after other code
        // rescales the pooled object.
        this.defaultScale = base.transform.localScale;
    }

    protected override void StartDie()
    {
        base.StartDie();
        this.isEnableMove = false;
        this.OnDeactive();
    }

    public void AddRotationSpeed(float addValue)
    {
        this.rotationSpeed += addValue;
    }

    public void ResetValue(float speed, float angle)
    {
        this.speed = speed;
        // This overload replaces the travel direction; the one-argument overload below keeps the
        // current forward.
        this.forward = Utils.AngleToDirection(angle);
    }

    public virtual void PostInit()
    {
    }

    public void ResetValue(float speed)
    {
        this.speed = speed;
    }

    public void SetDefauleScale()
    {
        base.transform.localScale = this.defaultScale;
    }

    public virtual void Init(Vector3 position, float angle, float speed, float rotationSpeed, bool invincible, float lifeDistance = 0f, bool isLookDirectionAtStart = false, bool isMoveRotateDirection = false)
    {
        base.Init();
        base.transform.position = position;
        this.rotationSpeed = rotationSpeed;
        this.ResetValue(speed, angle);
        this.invincible = invincible;
        // The root starts unrotated so the local forward matches the world direction; later root
        // rotation only comes from isMoveRotateDirection.
        base.transform.rotation = Quaternion.identity;
        if(this.bodyTransform != null) {
            if(isLookDirectionAtStart) {
                this.bodyTransform.rotation = Quaternion.AngleAxis(90f + angle, Vector3.forward);
            } else {
                this.bodyTransform.rotation = Quaternion.identity;
            }
            if(this.isRandomFlipHorizontally && UnityEngine.Random.value < 0.5f) {
                // Half a turn about y mirrors the body sideways; the vertical option turns it half
                // round about z.
                this.bodyTransform.Rotate(Vector3.up * 180f);
            }
            if(this.isRandomFlipVertically && UnityEngine.Random.value < 0.5f) {
                this.bodyTransform.Rotate(Vector3.forward * 180f);
            }
        }
        // A lifeDistance of 0 or less disables the distance countdown entirely.
        this.isCheckLifeDistance = (lifeDistance > 0f);
        this.lifeDistance = lifeDistance;
        this.isEnableMove = true;
        this.isMoveRotateDirection = isMoveRotateDirection;
        this.PostInit();
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if(other.isActiveAndEnabled) {
            // An empty tag string disables that match. A target hit does not end the projectile,
            // and it still falls through to the boundary check.
            if(this.targetTagName != string.Empty && other.CompareTag(this.targetTagName)) {
                BaseObject componentInParent = other.GetComponentInParent<BaseObject>();
                if(componentInParent != null) {
                    componentInParent.OnHit(new HitInfo(1000, base.transform.position, this.forward, this.speed));
                }
            } else if(this.skipTagName != string.Empty && other.CompareTag(this.skipTagName)) {
                return;
            }
        }
        // This check sits outside the isActiveAndEnabled test, so even an inactive boundary
        // collider ends the projectile.
        if(other.CompareTag("ProjectileBoundary")) {
            this.StartDie();
            return;
        }
    }

    public void Stop()
    {
        this.isEnableMove = false;
    }

    protected virtual void Update()
    {
        if(!this.isEnableMove) {
            return;
        }
        if(this.rotationSpeed != 0f) {
            if(this.isMoveRotateDirection) {
                base.transform.Rotate(Vector3.forward, this.rotationSpeed * Time.deltaTime);
            } else if(this.bodyTransform != null) {
                this.bodyTransform.Rotate(Vector3.forward, this.rotationSpeed * Time.deltaTime);
            }
        }
        if(this.speed != 0f) {
            base.transform.Translate(this.forward * this.speed * Time.deltaTime);
        }
        if(this.isCheckLifeDistance) {
            // Distance is spent at the current speed: speed 5 with lifeDistance 10 ends the
            // projectile after 2 seconds.
            this.lifeDistance -= this.speed * Time.deltaTime;
            if(this.lifeDistance <= 0f) {
                // The callback runs before StartDie, so handlers see the projectile before it is
                // deactivated.
                if(this.OnLifeDistanceDie != null) {
                    this.OnLifeDistanceDie(this);
                }
                this.StartDie();
            }
        }
    }
}
