/// <summary>
/// A hopping bomb fired by its controller. Init stores the damage, explosion and movement settings,
/// points the animator along the direction and starts a looping move sound. OnMoveStart and
/// OnMoveStop switch movement on and off, and Update moves the bomb only while it is fired and
/// moving. After the maximum number of stops, or on hitting a BaseObject, StartDie sets off one
/// circle blast and two moving side blasts, all sharing a new primaryBombId. OnDeactive then hides
/// the bomb and gives a charge back to WeaponManager.
/// </summary>
public class RabbitBomb : PrimaryWeaponObject
{
    public UnityEngine.AudioClip moveClip;
    private UnityEngine.Animator m_Animator;
    private float m_ExplosionScale;
    /// <summary>
    /// Distance on x between the bomb centre and each of the two moving side blasts.
    /// </summary>
    private float m_SmallExplosionDistance;
    private int m_MaxJumpCount;
    private int m_JumpCount;
    private bool m_IsFire;
    private UnityEngine.Vector3 m_Direction;
    private bool m_IsMoving;
    /// <summary>
    /// Update lowers this every frame from Init onward, so OnDeactive passes on what is left. For
    /// example, a value of 2 with deactivation after 1.5 s passes 0.5, and after 3 s it passes -1.
    /// </summary>
    private float m_MinCoolTime;

    /// <summary>
    /// These defaults are overwritten by each Init call.
    /// </summary>
    private float m_Speed = 0.5f;
    private float m_ExplosionMoveSpeed = 1.5f;
    private float m_ExplosionLifeTime = 1.0f;

    protected override void Awake()
    {
        base.Awake();
        m_Animator = GetComponent<UnityEngine.Animator>();
    }

    public void OnMoveStart()
    {
        m_IsMoving = true;
    }

    public void OnMoveStop()
    {
        m_IsMoving = false;
        // Each finished hop counts toward the limit. With maxJumpCount 3, the third OnMoveStop
        // starts the explosion; with 0, the first one does.
        ++m_JumpCount;
        if (m_JumpCount >= m_MaxJumpCount)
        {
            StartDie();
        }
    }

    private void Update()
    {
        m_MinCoolTime -= UnityEngine.Time.deltaTime;
        if (m_IsFire == false || m_IsMoving == false)
        {
            return;
        }
        // Transform.Translate works in local space by default. The step is direction × speed ×
        // frame time, so speed 0.5 along a unit direction covers 0.5 units per second.
        this.transform.Translate(m_Direction * m_Speed * UnityEngine.Time.deltaTime);
    }

    public void Init(UnityEngine.Vector3 direction, int newDamage, float explosionMoveSpeed, float explosionLifeTime, int maxJumpCount, float speed, string weaponId, float explosionScale, float smallExplosionDistance, float minCoolTime)
    {
        m_JumpCount = 0;
        m_Damage = newDamage;
        m_ExplosionMoveSpeed = explosionMoveSpeed;
        m_ExplosionLifeTime = explosionLifeTime;
        m_Speed = speed;
        m_IsFire = true;
        m_MaxJumpCount = maxJumpCount;
        m_ExplosionScale = explosionScale;
        m_SmallExplosionDistance = smallExplosionDistance;
        m_Direction = direction;
        m_MinCoolTime = minCoolTime;

        // The animator reads the direction's x and y to pick which way the bomb faces.
        if (m_Animator != null)
        {
            m_Animator.SetFloat(MetaData.X, direction.x);
            m_Animator.SetFloat(MetaData.Y, direction.y);
        }
        SoundManager.Instance.PlayEffectLoop(moveClip);
        // The weapon id goes last to the base class's Init overload.
        Init(weaponId);
    }

    /// <summary>
    /// The loop sound stops before the explosion. Deactivation comes last, which also returns the
    /// bomb charge.
    /// </summary>
    protected override void StartDie()
    {
        base.StartDie();
        SoundManager.Instance.StopEffectLoop();
        StartExplosion();
        OnDeactive();
    }

    public override void OnDeactive()
    {
        SceneSingleton<WeaponManager>.Instance.SetPlayerAndBombCollided(false);
        SoundManager.Instance.StopEffectLoop();
        m_IsFire = false;
        this.gameObject.SetActive(false);
        SceneSingleton<WeaponManager>.Instance.IncreaseBombRemainCount(m_MinCoolTime);
    }

    protected virtual void StartExplosion()
    {
        // m_IsDead makes the bomb explode at most once, even if StartDie is reached twice. The
        // incremented primaryBombId is shared by all three blasts below.
        if (m_IsDead == true)
        {
            return;
        }

        m_IsDead = true;
        WeaponManager.primaryBombId = WeaponManager.primaryBombId + 1;

        PlayExplosionSound();

        SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(this.transform.position, m_Damage, WeaponManager.primaryBombId, m_WeaponId, m_ExplosionScale);

        // The side blasts start at ±m_SmallExplosionDistance on x, so 1.5 places them 1.5 units
        // left and right. Both get 90 as the angle argument.
        UnityEngine.Vector3 offset = UnityEngine.Vector3.zero;
        offset.x = m_SmallExplosionDistance;

        SceneSingleton<ExplosionManager>.Instance.StartMovingExplosion(this.transform.position + offset, 90f, m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage, WeaponManager.primaryBombId, m_WeaponId);
        SceneSingleton<ExplosionManager>.Instance.StartMovingExplosion(this.transform.position - offset, 90f, m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage, WeaponManager.primaryBombId, m_WeaponId);
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f, 0.017f, true);
    }

    private void OnCollisionEnter2D(UnityEngine.Collision2D coll)
    {
        // Once OnDeactive has cleared m_IsFire, collisions are ignored.
        if (m_IsFire == false)
        {
            return;
        }

        BaseObject baseObject = coll.transform.GetComponentInParent<BaseObject>();
        if (baseObject != null && baseObject.isActiveAndEnabled == true)
        {
            // A boundary object (it too needs a BaseObject in its parents) removes the bomb
            // without an explosion. Any other active BaseObject sets it off.
            if (coll.gameObject.CompareTag("ProjectileBoundary"))
            {
                OnDeactive();
            }
            else
            {
                StartDie();
            }
        }
    }
}
