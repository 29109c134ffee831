/*
 * Runs one small enemy's cycle of waiting, hopping toward a target, attacking or idling, and
 * dying. Init resets it, registers it with a spawner shared by every instance, and starts in
 * Provoke, whose finish hands over to Idle. Idle waits a randomized delay, then ChangeTarget picks
 * a bomb in reach or a random point near the player. Move ends in Attack only after arriving at a
 * bomb, and every other finish returns to Idle. Touching the player hits the player and kills the
 * toadie unless it is invincible, and death reports back to the spawner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[RequireComponent(typeof(FollowMove))]
public class LittleToadie : EnemyObject {

    public AudioClip jumpClip;
    public AudioClip eatClip;

    private FollowMove m_FollowMove;

    /// <summary>
    /// Arrival radius before scaling by the sprite's x scale; at a scale of 2 the radius passed to
    /// FollowMove is 0.4.
    /// </summary>
    private const float k_ArrivedThreshold = 0.2f;


    public float moveDelay = 1f;
    public float moveDelayRange = .6f;
    public float noticeDistance = 3f;
    public float targetMaxRoundDistance = 2.5f;
    public float speedRange = 0.8f;

    private float m_MoveDelay;
    private bool m_IsArrived = false;
    private bool m_IsPriorityTarget = false;
    /// <summary>
    /// Static, so the first instance's lookup serves every later toadie, and all of them report
    /// counts to that one spawner.
    /// </summary>
    private static BaseLittleToadieSpawner m_LittleToadieSpawner;

    protected override void Awake() {
        base.Awake();
        m_FollowMove = GetComponent<FollowMove>();
    }

    public override void Init() {
        Init(transform.position, speed);
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, noticeDistance);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, k_ArrivedThreshold * transform.localScale.x);

        if (m_PlayerObject != null) {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(m_PlayerObject.transform.position, targetMaxRoundDistance);
        }
    }



    /// <summary>
    /// Also serves as a reset for a reused object: hit records, timers and coroutines are cleared
    /// before the toadie is placed, so nothing left from a previous life can fire.
    /// </summary>
    public void Init(Vector3 position, float speed) {
        if (m_PlayerObject == null)
            m_PlayerObject = SceneSingleton<StageManager>.Instance.playerObject;

        m_ItemDropHeight = k_DieDropItemInterval;

        HealthValue = hp;
        LastHit = new HitInfo(0);
        PrimaryHit = new HitInfo(0);
        SecondaryHit = new HitInfo(0);
        HitCount = 0;

        CancelInvoke();
        StopAllCoroutines();

        this.transform.position = position;

        // The jitter is centred on moveDelay; with 1 and 0.6 the wait falls between 0.7 and 1.3
        // seconds.
        m_MoveDelay = moveDelay + UnityEngine.Random.Range(-moveDelayRange * 0.5f, moveDelayRange * 0.5f);

        m_SpriteRenderer.sortingLayerName = "Object";

        // Clamped at zero so a wide speedRange cannot produce a negative speed; speed 1 with range
        // 0.8 yields 0.6 to 1.4.
        m_Speed = Mathf.Max(0f, speed + UnityEngine.Random.Range(-speedRange * 0.5f, speedRange * 0.5f));
        m_FollowMove.Init(m_Speed, OnTargetArrivedEvent, k_ArrivedThreshold * transform.localScale.x);
        m_FollowMove.isFollow = false;

        invincible = false;

        if (m_LittleToadieSpawner == null)
            m_LittleToadieSpawner = GetComponentInParent<BaseLittleToadieSpawner>();
        // Every Init adds one to the spawner's count, and StartDie takes one away.
        m_LittleToadieSpawner.IncreaseLittleToadieCount();

        SetState(State.Provoke, true);
    }

    /// <summary>
    /// Sets the state field directly instead of going through SetState and stops the coroutines
    /// after StartIdle, so the MoveDelay coroutine that the overridden StartIdle would start is not
    /// left running.
    /// </summary>
    public void SetStateIdleAndStop() {
        m_State = State.Idle;

        m_FollowMove.isFollow = false;

        base.StartIdle();
        StopAllCoroutines();
    }

    protected override void SetHitColor(bool isContinuous, bool isPoison) {
        // no change
    }

    public override void OnFinishProvoke() {
        if (IsDead())
            return;

        base.OnFinishProvoke();

        SetState(State.Idle);
    }

    protected override void StartIdle() {
        base.StartIdle();

        StartCoroutine(MoveDelay());
    }

    /// <summary>
    /// Runs once per idle period; if no target is chosen it calls StartIdle again, which starts a
    /// fresh coroutine, so the toadie keeps polling every m_MoveDelay seconds.
    /// </summary>
    IEnumerator MoveDelay() {
        // wait time
        yield return new WaitForSeconds(m_MoveDelay);

        bool isMove = ChangeTarget();

        if (IsDead() == false) {
            if (isMove)
                SetState(State.Move);
            else
                StartIdle();
        }
    }

    protected override void StartMove() {
        base.StartMove();

        m_IsArrived = false;
    }

    protected override void StartDie() {
        base.StartDie();

        StopAllCoroutines();
        m_FollowMove.isFollow = false;

        m_SpriteRenderer.sortingLayerName = "AboveExplosion";
        SceneSingleton<ExplosionManager>.Instance.StartHitExplosion(transform.position);
        m_LittleToadieSpawner.StartParticles(transform.position, LastHitDirection, LastHitSpeed);
        m_LittleToadieSpawner.DecreaseLittleToadieCount(LastHit);
    }

    protected override void CheckAndSetDamagedMode() {
        // no change
    }

    public override void OnFinishDie() {
        base.OnFinishDie();
        OnDeactive();
    }

    public override void OnFinishMove() {
        if (IsDead())
            return;

        base.OnFinishMove();

        // Attack needs all three: the arrival callback fired, FollowMove reported a priority
        // target, and a transform is still set. Player-area points leave the transform null, so
        // those trips always end in Idle.
        if (m_IsArrived && m_IsPriorityTarget && m_FollowMove.targetTransform != null) {
            m_IsArrived = false;

            SetState(State.Attack);
        } else {
            SetState(State.Idle);
        }
    }

    public override void OnFinishAttack() {
        if (IsDead())
            return;

        base.OnFinishAttack();

        SetState(State.Idle);
    }

    /// <summary>
    /// A bomb within noticeDistance becomes the target; with no bomb at all, a random point within
    /// targetMaxRoundDistance of the player is used. A bomb that exists but is out of reach returns
    /// false and leaves the previous target untouched.
    /// </summary>
    bool ChangeTarget() {
        GameObject closestBomb = SceneSingleton<WeaponManager>.Instance.GetClosestBomb(transform.position);
        if (closestBomb != null) {
            float distance = (closestBomb.transform.position - transform.position).sqrMagnitude;
            // Squared distances avoid a square root; a noticeDistance of 3 compares against 9.
            if (distance <= noticeDistance * noticeDistance) {
                m_FollowMove.targetTransform = closestBomb.transform;
                return true;
            }
        } else {
            m_FollowMove.targetTransform = null;
            m_FollowMove.secondFixedTargetPosition = m_PlayerObject.transform.position
                                                   + (Vector3)UnityEngine.Random.insideUnitCircle * targetMaxRoundDistance;
            return true;
        }

        return false;
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        if ( m_State == State.Die
        || SceneSingleton<StageManager>.Instance.isPlaying == false) {
            return;
        }
        if (coll.gameObject.CompareTag("Player")) {
            var player = coll.transform.GetComponentInParent<BaseObject>();
            var hitDir = (coll.transform.position - transform.position).normalized;

            // The hit direction points from the toadie toward the player, and the toadie's own
            // speed goes with it.
            player.OnHit(new HitInfo(1000, transform.position, hitDir, m_Speed));

            if (!invincible)
                SetState(State.Die);
        }
    }

    private void OnTargetArrivedEvent(bool isPriorityTarget) {
        m_IsArrived = true;
        m_IsPriorityTarget = isPriorityTarget;
    }

    /// <summary>
    /// FollowMove only moves while isFollow is true, so movement happens only between OnStartJump
    /// and OnFinishJump, giving hop-like travel.
    /// </summary>
    public void OnStartJump() {
        m_FollowMove.isFollow = true;
        SoundManager.Instance.PlayEffect(jumpClip);
    }

    public void OnFinishJump() {
        m_FollowMove.isFollow = false;
    }

    /// <summary>
    /// Deactivates whatever the toadie is following, which in practice is a bomb picked by
    /// ChangeTarget.
    /// </summary>
    public void OnEatTargetObject() {
        if (m_FollowMove.targetTransform != null) {
            BaseObject baseObject = m_FollowMove.targetTransform.GetComponent<BaseObject>();
            baseObject.OnDeactive();

            SoundManager.Instance.PlayEffect(eatClip);
        }
    }

    protected override void Update() {
        base.Update();

        // Lower objects draw in front: y = 1.5 gives order -150, and y = -1 gives 100.
        m_SpriteRenderer.sortingOrder = (int)(transform.position.y * -100);
    }
}
