/*
 * An enemy that walks along x toward the player, stops close to them, and enters Attack after
 * attackInterval seconds spent in Idle or Move. Animation events drive the attack: OnShowGuidLine
 * takes a guide line from the object pool and OnFireProjectile fires linearProjectiles from an
 * attack transform at its matching angle, using one index for both arrays. Death stops fire and
 * physics. When this soldier is the controller's last dead enemy, or has no controller, the die
 * dialogue runs before Solid (non-Assistant only) and the stage-clear dialogue after it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RifleSoldier : EnemyObject
{
    [Header("Rifle Soldier")]
    public LinearProjectiles linearProjectiles;
    public Transform[] attackTransformArray;
    public GameObject guideLineNameObject;
    public ObjectPool objectPool;

    public float projectileSpeed = 20f;
    public float[] projectileFireAngleArray = new float[] { -125f, -90f, -55f };

    public float attackInterval = 3f;

    private Vector3 m_GuideLineScale = new Vector3(0.27f, 30f);

    private Rigidbody2D m_Rigidbody;

    private float m_AttackTimer;
    private bool m_IsStarted;

    protected override void OnValidate()
    {
        base.OnValidate();
        // Both event handlers index the angle and transform arrays with the same value, so the two
        // lengths must match.
        if (projectileFireAngleArray.Length != 3)
        {
            Debug.LogError("projectileFireAngleArray Length is Must Be 3!!");
        }
        if (projectileFireAngleArray.Length != attackTransformArray.Length)
        {
            Debug.LogError("Must be same projectileFireAngleArray and projectileFireAngleArray length");
        }
    }

    public override void Init()
    {
        base.Init();
        m_Animator.SetFloat(MetaData.AnimParamBlend, 0f);

        m_ItemDropHeight = 0.3f;
        m_ItemDropSpeed = 5.5f;

        m_ItemDropMaxAngle = 290f;
        m_ItemDropMinAngle = 250f;

        m_Rigidbody.simulated = true;

        m_DamagedItemDropMaxHp = 0;
        // The cast truncates, e.g. hp 12.7 gives 12.
        m_NormalItemDropMaxHp = (int)hp;

        // Timer and movement stay frozen until StartPlay sets this flag.
        m_IsStarted = false;

        InitAttack();
        // Stops and resets the projectile emitter before play begins.
        linearProjectiles.StopFire();
        linearProjectiles.Reset();
    }

    public override void StartPlay()
    {
        base.StartPlay();
        m_IsStarted = true;
    }

    protected override void InitAttack()
    {
        base.InitAttack();
        m_Speed = speed;
        linearProjectiles.SetSpeed(projectileSpeed);
    }

    protected override bool CanChangeHitState()
    {
        // Hit reactions interrupt only Idle and Move, so Attack, death and Solid animations play
        // through.
        if (m_State == State.Idle || m_State == State.Move)
        {
            return true;
        }

        return false;
    }

    protected override void Update()
    {
        base.Update();

        if (!m_IsStarted)
        {
            return;
        }

        if (m_State == State.Idle || m_State == State.Move)
        {
            // The timer stops at attackInterval and does not run during Attack; it is zeroed when
            // Attack starts.
            if (m_AttackTimer < attackInterval)
            {
                m_AttackTimer += Time.deltaTime;
            }
        }
        if (m_State == State.Move)
        {
            // Moves only along x at m_Speed units per second; y stays fixed and MoveTowards never
            // overshoots the player's x.
            transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, m_Player.transform.position.x, m_Speed * Time.deltaTime), transform.position.y);

            if (m_Player.transform.position.x > transform.position.x)
            {
                m_Animator.SetFloat(MetaData.AnimParamDirection, 1f);
            }
            else
            {
                m_Animator.SetFloat(MetaData.AnimParamDirection, -1f);
            }

            // Arrival tolerance 0.06 is tighter than the 0.08 used to leave Idle, so a soldier
            // that has stopped does not start moving again from small jitter.
            if (Utils.IsArrived(transform.position.x, m_Player.transform.position.x, 0.06f))
            {
                SetState(State.Idle);
            }
        }

        if (m_State == State.Idle)
        {
            // With the player dead the soldier stays Idle and never attacks.
            if (m_Player.isDead)
            {
                return;
            }
            if (!Utils.IsArrived(transform.position.x, m_Player.transform.position.x, 0.08f))
            {
                SetState(State.Move);
            }

            // Both checks run in one frame; if the player is out of range and the timer is ready,
            // Attack overrides the Move just set.
            if (m_AttackTimer >= attackInterval)
            {
                m_AttackTimer = 0f;
                SetState(State.Attack);
            }
        }
    }

    protected override void StartDie()
    {
        base.StartDie();
        linearProjectiles.StopFire();
        // Without simulation the body no longer collides, so it stops starting pull-backs.
        m_Rigidbody.simulated = false;
    }

    public override void OnFinishDie()
    {
        base.OnFinishDie();

        // Solid is entered from the dialogue callback instead of directly when this branch runs.
        if (m_EnemyType != EnemyType.Assistant && (m_EnemyController == null || m_EnemyController.lastDeadEnemyTransform == gameObject.transform))
        {
            if (m_EnemyController != null)
            {
                // Passes this soldier's text balloon to the controller before the dialogue starts.
                m_EnemyController.textBalloonTransform = textBalloonTransform;
            }
            SceneSingleton<StageManager>.Instance.StartEnemyDieDialogue(FinishEnemyDieDialogue, true);
            return;
        }

        SetState(State.Solid);
    }

    private void FinishEnemyDieDialogue()
    {
        SetState(State.Solid);
    }

    public override void OnFinishSolid()
    {
        base.OnFinishSolid();
        // Same last-enemy test as the die dialogue, but without the Assistant check.
        if (m_EnemyController == null || m_EnemyController.lastDeadEnemyTransform == gameObject.transform)
        {
            StartStageClearDialogue();
        }
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        // Resume chasing only while the stage plays and the player lives.
        if (SceneSingleton<StageManager>.Instance.isPlaying && !m_Player.IsDead())
        {
            SetState(State.Move);
        }
    }

    public void OnFireProjectile(int index)
    {
        linearProjectiles.StartFire(attackTransformArray[index], projectileFireAngleArray[index]);
        SoundManager.Instance.PlayEffect(attackClip);
    }

    public override void OnFinishAttack()
    {

        // A death during the attack animation skips base handling and the return to Move.
        if (IsDead()) return;
        base.OnFinishAttack();
        // Returns to Move, not Idle; Update switches to Idle once within 0.06 of the player's x.
        SetState(State.Move);
    }

    public void OnShowGuidLine(int index)
    {
        if (guideLineNameObject == null)
        {
            return;
        }
        // The pool is keyed by the prefab's name, so guideLineNameObject only supplies that key.
        var guideLine = objectPool.GetObjectForType(guideLineNameObject.name).GetComponent<SquareGuideLine>();
        // Rotation is the fire angle plus 90, e.g. -125 gives -35; the line is 0.27 by 30 in
        // scale.
        guideLine.ShowGuideLine(attackTransformArray[index].position, m_GuideLineScale, projectileFireAngleArray[index] + 90f);
    }

    protected override void Awake()
    {
        base.Awake();
        // Cached because Init and StartDie toggle its simulation.
        m_Rigidbody = GetComponent<Rigidbody2D>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            // Starts the player's pull-back from this soldier's position.
            m_Player.StartPullBack(transform.position);
        }
    }

}
