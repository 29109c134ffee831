/*
 * A tutorial boss that attacks by hitting drums. In the real battle, every spawnCycle finished
 * idles it refills the left and right drum spawners in turn, and after each idle it attacks toward
 * whichever spawner holds a placed drum, trying left first. Attack states fall back to Idle when
 * their spawner has nothing to hit. Init resets the tree, both spawners and the obstacle. Death
 * destroys any live drums and, ten seconds later, turns the boss solid and shows a door key that
 * stays unobtainable until CanObtainKey is called.
 */
using System.Collections;
using UnityEngine;

public class Waltz : EnemyObject
{
    public AudioClip drumHitClip;
    public AudioClip solidClip;
    public TreeObstacle treeObstacle;
    public Animator gateDoorAnimator;
    public DrumSpawner drumSpawnerLeft;
    public DrumSpawner drumSpawnerRight;
    public GameObject removableObstacleObject;
    public GameObject plantBombIndicator;
    public int spawnCycle = 5;
    public DoorKey doorKey;
    public Transform checkPointBeforeObstacleTransform;
    public Transform checkPointBeforeEnemyTransform;
    public Transform checkPointBeforeRealBattleTransform;
    public Transform checkPointOutsideDoorTransform;
    public Transform checkPointInsideDoorTransform;

    private Rigidbody2D m_Rigidbody;
    private bool m_IsRealBattle;

    private int m_IdleCycleCount;
    private int m_AttackCycleCount;

    public override void StartProvoke()
    {
        if (IsDead())
            return;

        base.StartProvoke();
    }

    public override void Init()
    {
        base.Init();

        m_ItemDropHeight = 1.1f;
        m_ItemDropSpeed = 5.5f;

        m_Rigidbody.simulated = true;

        treeObstacle.Init();

        // Cycling each spawner off and on runs its OnDisable and OnEnable callbacks before Init
        // puts it back to Empty with no drum.
        drumSpawnerLeft.gameObject.SetActive(false);
        drumSpawnerLeft.gameObject.SetActive(true);
        drumSpawnerLeft.Init();

        drumSpawnerRight.gameObject.SetActive(false);
        drumSpawnerRight.gameObject.SetActive(true);
        drumSpawnerRight.Init();

        removableObstacleObject.SetActive(true);

        m_IsRealBattle = false;

        m_IdleCycleCount = 0;
        m_AttackCycleCount = 0;
    }

    protected override bool CanChangeHitState()
    {
        // Only Idle lets a hit interrupt the current state.
        if (m_State == State.Idle)
            return true;

        return false;
    }

    public override void WakeUp()
    {
        base.WakeUp();

        SetState(State.Provoke);
    }

    public override void StartPlay()
    {
        base.StartPlay();

        invincible = false;

        m_IsRealBattle = true;
        // Primes the counter one short of a cycle so the first idle after StartPlay spawns at
        // once: with spawnCycle 5 the counter becomes 5, 5 % 5 is 0, and the left spawner refills.
        m_IdleCycleCount = spawnCycle - 1;
        SetState(State.Idle);
    }

    protected override void StartDie()
    {
        base.StartDie();

        m_Rigidbody.simulated = false;
        removableObstacleObject.SetActive(false);

        drumSpawnerLeft.DestoryDrum();
        drumSpawnerRight.DestoryDrum();

        StartCoroutine(ChangeToSolid());
    }

    protected override IEnumerator ChangeToSolid()
    {
        yield return new WaitForSeconds(10.0f);
        SetState(State.Solid);

        SoundManager.Instance.PlayEffect(solidClip);
        doorKey.gameObject.SetActive(true);
        doorKey.canObtain = false;
        TutorialManager.Instance.ClearStage();
    }

    public void CanObtainKey()
    {
        doorKey.canObtain = true;
    }

    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();

        SetState(State.Attack);
    }

    public override void OnFinishAttack()
    {
        // Once the boss is dead, a finishing attack animation no longer returns it to Idle.
        if (IsDead())
            return;

        base.OnFinishAttack();

        SetState(State.Idle);
    }

    protected override void StartAttack()
    {
        // Without a placed left drum there is nothing to strike, so the attack turns back into
        // Idle.
        if (!drumSpawnerLeft.canHit)
        {
            SetState(State.Idle);
            return;
        }

        base.StartAttack();

        drumSpawnerLeft.ActiveGuideLine();
        SoundManager.Instance.PlayEffect(attackClip);
    }

    protected override void StartAttack2()
    {
        if (!drumSpawnerRight.canHit)
        {
            SetState(State.Idle);
            return;
        }

        base.StartAttack2();

        drumSpawnerRight.ActiveGuideLine();
        SoundManager.Instance.PlayEffect(attackClip);
    }

    protected override void Awake()
    {
        base.Awake();

        m_Rigidbody = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            // Bumping into the living boss pushes the player back away from its position.
            if (!IsDead())
                m_Player.StartPullBack(transform.position);
        }
    }

    public void SpawnDrumLeft(bool isForce = false)
    {
        drumSpawnerLeft.SpawnDrum(isForce);
    }

    public void SpawnDrumRight(bool isForce = false)
    {
        drumSpawnerRight.SpawnDrum(isForce);
    }

    private void OnHitLeftDrum()
    {
        drumSpawnerLeft.OnHitDrum();
        SoundManager.Instance.PlayEffect(drumHitClip);
    }

    private void OnHitRightDrum()
    {
        drumSpawnerRight.OnHitDrum();
        SoundManager.Instance.PlayEffect(drumHitClip);
    }

    public void OpenGateDoor()
    {
        gateDoorAnimator.SetTrigger(MetaData.hashDoOn);
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();

        if (m_IsRealBattle)
        {
            ++m_IdleCycleCount;

            // spawnCycle must be nonzero, or the modulo throws. Spawns alternate sides by whether
            // m_AttackCycleCount is even or odd, and the count rises even when the spawner refuses
            // because its previous drum is still busy.
            if (m_IdleCycleCount % spawnCycle == 0)
            {
                if (m_AttackCycleCount % 2 == 0)
                {
                    SpawnDrumLeft();
                }
                else
                {
                    SpawnDrumRight();
                }

                ++m_AttackCycleCount;
            }
        }

        if (m_Player != null && !m_Player.IsDead())
        {
            // Left wins when both spawners are ready. When neither is ready, no attack state is
            // set here.
            if (drumSpawnerLeft.canHit)
            {
                SetState(State.Attack);
            }
            else if (drumSpawnerRight.canHit)
            {
                SetState(State.Attack2);
            }
        }
    }
}
