/*
 * Drives a boss enemy that walks between PointMove waypoints and picks an attack each time it
 * arrives: the waypoint at index 0 starts Attack2, and any other waypoint starts Attack. The
 * attack-finish callbacks return it to Move, so movement and attacks alternate for as long as both
 * it and the player are alive. Awake caches the projectile pattern components from
 * projectileControllerObject, and InitAttack configures them, scaling speeds up while the boss is
 * damaged. On death it either runs a timed event sequence with the camera and OctopolarEventBg, or
 * uses the base solid transition.
 */
using System.Collections;

using UnityEngine;
using DG.Tweening;
[RequireComponent(typeof(PointMove))]
public class Octopolar : EnemyObject
{
    
    
   
    #region Attribute
    /// <summary>
    /// Number of circle volleys per attack; it also sets how many alternating ice-saw sounds are
    /// scheduled.
    /// </summary>
    public int fireProjectilesCount = 2;

    /// <summary>
    /// Multiplies move speed while Damaged; for example, a speed of 4 becomes 6.
    /// </summary>
    public float damagedSpeedRate = 1.5f;
    public float damagedCircleProjectilesSpeedRate = 1.2f;

    /// <summary>
    /// Passed to PointMove.Init along with the starting index 0.
    /// </summary>
    public bool[] loopForwardArray = new bool[] { true, true, false };

    public int jumpBulletCount = 10;
    public float jumpBulletSpeed = 10;

    public float circleProjectileSpeed = 3.0f;
    public float circleProjectileRotationSpeed = 360;
    public int circleProjectileCount = 9;
    public float circleProjectileAttackInterval = 0.5f;
    public int randomProjectileCount = 8;
    public float randomProjectileRadius = 2.0f;
    public float randomProjectileInterval = 0.18f;

    public Transform attackPositionTransform;
    public GameObject damagedSteamGroup;
    public GameObject projectileControllerObject;
    public OctopolarEventBg octopolarEventBg;
    public Transform bgEventCameraTargetTransform;
    public bool useJumpBullet;
    public float circleProjectileAngle;
    public AudioClip iceSaw1Clip;
    public AudioClip iceSaw2Clip;
    private ProjectileController m_ProjectileController;
    private CircleProjectiles m_CircleProjectiles;
    private RandomInsideCircleProjectiles m_RandomInsideCircleProjectiles;
    private PointMove m_PointMove;
    private const float k_BombHitItemDropRate = 0.4f;
    private const float k_ContinuousHitItemDropRate = 0.2f;

	#endregion

	/// <summary>
	/// Called only through Invoke by its string name, so renaming the method silently stops the
	/// sound.
	/// </summary>
	private void PlaySound_SecondCircleProjectiles()
	{
		SoundManager.Instance.PlayEffect(iceSaw2Clip);
	}
	protected override void Awake()
    {
        base.Awake();
        // projectileControllerObject must carry all three components, because none of these
        // lookups is checked afterwards.
        m_ProjectileController = projectileControllerObject.GetComponent<ProjectileController>();
        m_CircleProjectiles = projectileControllerObject.GetComponent<CircleProjectiles>();
        m_RandomInsideCircleProjectiles = projectileControllerObject.GetComponent<RandomInsideCircleProjectiles>();
        m_PointMove = GetComponent<PointMove>();
        
    }
    public override void Init()
    {
        base.Init();
        // stop to damaged emoji
        damagedSteamGroup.SetActive(false);

        InitAttack();
        m_ProjectileController.Init();
        // Restarts the waypoint path from index 0 each time Init runs.
        m_PointMove.Init(0,loopForwardArray);
      
    }
    protected override void InitAttack()
    {
        base.InitAttack();
        // Recomputed on every InitAttack, so the damaged speed takes effect only after InitAttack
        // runs again.
        m_Speed = speed * (m_DamageState == DamageState.Damaged ? damagedSpeedRate : 1);
        float rate = m_DamageState == DamageState.Damaged
            ? damagedCircleProjectilesSpeedRate
            : 1;
        // For example, a speed of 3.0 times 1.2 gives 3.6 while damaged, and stays 3.0 otherwise.
        var bulletSpeed = circleProjectileSpeed * rate;
        m_CircleProjectiles.Init(attackPositionTransform, bulletSpeed,
                                circleProjectileCount,
                                circleProjectileRotationSpeed,
                                circleProjectileAttackInterval, circleProjectileAngle,false);
        // The random pattern is anchored to the player's transform, so m_PlayerObject must already
        // be set by the base class.
        m_RandomInsideCircleProjectiles.Init(m_PlayerObject.transform, randomProjectileCount, randomProjectileRadius, randomProjectileInterval);


    }
    
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            // Pushes the player away from the boss's current position, but only while the boss is
            // alive.
            m_Player.StartPullBack(transform.position);
           
           
        }
    }
    public override void WakeUp()
    {
        base.WakeUp();
        SetState(State.Provoke);
    }

    public override void OnFinishIdle()
    {
        base.OnFinishIdle();
        // If the stage has stopped or the player is dead, the boss stays idle instead of resuming
        // its loop.
        if (StageManager.Instance.isPlaying && ! m_Player.IsDead())
            SetState(State.Move);
    }
   

    //-----------------------------
    protected override IEnumerator ChangeToSolid()
    {
        // add for EventScene10
        // waiting for char words
        yield return new WaitForSeconds(8);
        // Waits 8 s, switches to Solid, waits 3 s, then moves the camera to the background target
        // over 0.5 s with a 1.3 zoom, and waits 1 s. The background therefore appears 12 s after
        // this coroutine starts.
        SetState(State.Solid);

        yield return new WaitForSeconds(3);

        CameraManager.Instance.ChangeTarget(bgEventCameraTargetTransform, 0.5f);
        CameraManager.Instance.Zoom(1.3f,0.4f);
        yield return new WaitForSeconds(1f);

        octopolarEventBg.gameObject.SetActive(true);
        // FinishEventScene runs when OctopolarEventBg.OnFinishAnimation is called.
        octopolarEventBg.Init(FinishEventScene);
        
    }
    /// <summary>
    /// Chooses between this class's event sequence and the base class's ChangeToSolid coroutine,
    /// which is called directly so the override is bypassed.
    /// </summary>
    protected override void StartDie()
    {
        base.StartDie();
        // designer Said Only EventStage Scene

        if(Global.Instance.ShowEventScene())
            StartCoroutine(ChangeToSolid());
        else
            StartCoroutine(base.ChangeToSolid());
    }
    protected override void StartMove()
    {
        base.StartMove();
        // Clears invincibility set during Provoke, in case movement begins without
        // OnFinishProvoke.
        invincible = false;
        // Picks the next waypoint; Update then walks toward it and triggers an attack on arrival.
        m_PointMove.GoNextTargetPos();
    }

    void FinishEventScene()
    {
        // Puts the camera back on the player at zoom 1, hides the background, and shows the
        // stage-clear dialogue 2 s later.
        CameraManager.Instance.ChangeTarget(m_Player.transform, 0.5f);
        CameraManager.Instance.Zoom(1, 0.3f);
        octopolarEventBg.gameObject.SetActive(false);
        StartCoroutine(DisplayStageClearDialogue());
    }
    IEnumerator DisplayStageClearDialogue()
    {
        yield return new WaitForSeconds(2);
        StartStageClearDialogue();
    }
    private void JumpSecondShake()
    {
        // Second, stronger shake, scheduled 0.5 s after the first one (2.0 here against 0.6 in
        // OnJumpShake).
        CameraManager.Instance.Shake(2.0f,0.3f,0.017f);
    }
    #region override methods
    public override void OnFinishAttack()
    {
        // Returns early when dead, so the death sequence is not overwritten by a switch back to
        // Move.
        if (IsDead())
            return;
        // Reset Attack Coroutine
        base.OnFinishAttack();

        SetState(State.Move);
    }
	protected override void StartAttack2()
	{
		base.StartAttack2();
		SoundManager.Instance.PlayEffect(attack2Clip);
	}
    public override void OnFinishAttack2()
    {
        // Same guard as OnFinishAttack, applied to the second attack.
        if (IsDead())
            return;
        // Reset Attack Coroutine
        base.OnFinishAttack2();

        SetState(State.Move);
    }
    public void OnStartAttack_CircleProjectiles()
    {
        // Each volley's sound is scheduled at interval times its index; with 2 volleys and a 0.5 s
        // interval, clip 1 plays at 0 s and clip 2 at 0.5 s, and even indices always use clip 1.
        m_CircleProjectiles.Attack_MiddleInterval(fireProjectilesCount);
        for (int i = 0;i<fireProjectilesCount;i++)
        {
            if(i%2 ==0)
                Invoke("PlaySound_FirstCircleProjectiles", circleProjectileAttackInterval*i);
            else
                Invoke("PlaySound_SecondCircleProjectiles", circleProjectileAttackInterval * i);
        }
        
    }
    private void PlaySound_FirstCircleProjectiles()
    {
        SoundManager.Instance.PlayEffect(iceSaw1Clip);
    }
    public void OnStartAttack_RandomInsideCircleProjectiles()
    {
        m_RandomInsideCircleProjectiles.AttackWithInterval();

        SoundManager.Instance.PlayEffect(afterAttack2Clip);
        if (useJumpBullet)
        {
            // Adds an extra one-shot burst of jumpBulletCount bullets at jumpBulletSpeed on top of
            // the random pattern.
            m_CircleProjectiles.AttackOneShot(jumpBulletCount, jumpBulletSpeed);
        }
    }
    public override void StartProvoke()
    {
        base.StartProvoke();
        // Invincible while provoking; OnFinishProvoke and StartMove clear the flag.
        invincible = true;
    }
    protected override void PostSetState()
    {
        base.PostSetState();
        // Steam is only managed while damaged; it is hidden in Provoke, Solid and Attack2 and
        // shown in every other state.
        if (m_DamageState == DamageState.Normal)
            return;


        if(m_State == State.Provoke || m_State == State.Solid || m_State == State.Attack2)
            damagedSteamGroup.SetActive(false);
        else
            damagedSteamGroup.SetActive(true);
        
    }
    protected override void Update()
    {
        base.Update();

        if (m_State == State.Move)
        {
            // Arrival uses a 0.01 tolerance, so MoveTowards must land exactly enough for the
            // attack to fire.
            if (Utils.IsArrived(m_PointMove.targetPos,transform.position,0.01f))
            {
                // A dead player sends the boss to Idle, and OnFinishIdle then refuses to restart
                // movement.
                if(m_Player.IsDead())
                    SetState(State.Idle);
                else
                {
                    // Waypoint 0 is the only one that triggers Attack2.
                    if (m_PointMove.targetIndex == 0)
                    {
                        SetState(State.Attack2);

                    }
                    else
                    {
                        SetState(State.Attack);
                    }
                }
                
               
            }
            else
                transform.position = Vector3.MoveTowards(transform.position, m_PointMove.targetPos, m_Speed * Time.deltaTime);
        }
    }
    protected override bool CanChangeHitState()
    {
        // Hits can interrupt the boss only while it moves; attacks, Provoke and Solid are not
        // interrupted.
        if (m_State == State.Move)
        {
            return true;
        }
        return false;
    }
    #endregion override methods
    protected override void StartAttack()
    {
        base.StartAttack();
        SoundManager.Instance.PlayEffect(attackClip);
    }
  
    public override void OnFinishProvoke()
    {
        base.OnFinishProvoke();
        invincible = false;
        SetState(State.Move);
    }
    public void OnJumpShake()
    {
        CameraManager.Instance.Shake(0.6f, 0.3f, 0.017f);
        // JumpSecondShake is called by its string name, 0.5 s after this first shake.
        Invoke("JumpSecondShake", 0.5f);
    }
}
