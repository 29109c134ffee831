/*
 * Extends Toadie with a downward fireball fan and an inhale force field that can be switched on
 * and off. InitAttack derives fireball speed, range, spread and count, and the inhale strength,
 * from the damage state. ProgressPattern steps through attackOrderArray, and each finished Attack4
 * advances it. The inhaler is switched off on Init, on death, on provoke and at the end of
 * Attack3.
 */
using UnityEngine;

public class MrToadie : Toadie
{
	public PointEffector2D inhaleEffector;
	public Transform fireThrowAttackPositionTransform;
	public FireFlareSpawner flareSpawner;
	public LinearProjectiles fireThrowProjectiles;

	// 불꽃 투사
	public float fireballSpeed = 7f;
	public float fireballLifeDistance = 2f;
	public float fireballAngle = 30f;
	public int fireballCount = 5;

	public float damagedFireballIncreaseSpeed = 3f;
	public float damagedFireballIncreaseLifeDistance = 0.7f;
	public float damagedFireballDecreaseAngle = 5f;
	public int damagedFireBallIncreaseCount = 2;
	public float damagedInhaleIncreaseForce = 0.8f;

	private float m_FireballAngle;
	private int m_FireballCount;

	private float m_OriginalInhaleForce;


	public override void OnFinishAttack3 ()
	{
		// 흡입 종료
		OnFinishInhale();
		
		base.OnFinishAttack3 ();
	}

	public override void Init ()
	{
		base.Init();

		OnFinishInhale();
		// 투사체 초기화
		fireThrowProjectiles.StopFire ();
		fireThrowProjectiles.Reset ();
	}

	protected override void InitAttack()
	{
		base.InitAttack ();

		float speed = fireballSpeed + (m_DamageState == DamageState.Damaged ? damagedFireballIncreaseSpeed : 0f);
		float lifeDistance = fireballLifeDistance + (m_DamageState == DamageState.Damaged ? damagedFireballIncreaseLifeDistance : 0f);
		m_FireballAngle = fireballAngle - (m_DamageState == DamageState.Damaged ? damagedFireballDecreaseAngle : 0f);
		// With the defaults, the damaged values are speed 10, life distance 2.7, angle 25 and 7
		// fireballs.
		m_FireballCount = fireballCount + (m_DamageState == DamageState.Damaged ? damagedFireBallIncreaseCount : 0);
		fireThrowProjectiles.Init (fireThrowAttackPositionTransform, speed, lifeDistance, false);

		// This restores the Awake-saved magnitude, so each InitAttack call sets the force from
		// the original value.
		inhaleEffector.forceMagnitude = m_OriginalInhaleForce;
		// In the Damaged state the magnitude is lowered by damagedInhaleIncreaseForce. For
		// example, 5 becomes 4.2 with the default 0.8.
		inhaleEffector.forceMagnitude = m_OriginalInhaleForce - (m_DamageState == DamageState.Damaged ? damagedInhaleIncreaseForce : 0f);
	}

	protected override void ProgressPattern()
	{
		if (IsDead ())
		{
			return;
		}

		invincible = false;

		State state = attackOrderArray [m_AttackOrder];
		SetState (state, true);

		// 다음 공격 순서. 배열 수만큼 반복
		m_AttackOrder++;
		// Wraps to 0 so the order in attackOrderArray repeats.
		if (m_AttackOrder >= attackOrderArray.Length)
		{
			m_AttackOrder = 0;
		}
	}
	
	protected override void StartDie ()
	{
		base.StartDie();

		// 빨아들이기 제거
		OnFinishInhale();
	}

	public override void OnFinishAttack4()
	{
		base.OnFinishAttack4 ();

		ProgressPattern ();
	}

	#region ATK
	public void OnFireBalls()
	{
		// Centres the spread on -90 degrees. Five fireballs 30 apart span -150 to -30, and the
		// damaged seven at 25 apart span -165 to -15.
		float initalAngle = -90f - (m_FireballCount-1) * m_FireballAngle * 0.5f;
		for (int i=0; i<m_FireballCount; i++)
		{
			Projectile fireball = fireThrowProjectiles.StartFire (initalAngle + i * m_FireballAngle, 0f);
			// Each fireball that reaches its life distance leaves a flare where it stopped.
			fireball.OnLifeDistanceDie = FireThrowArrivedGround;
		}

		SoundManager.Instance.PlayEffect (afterAttack3Clip);
	}

	private void FireThrowArrivedGround(Projectile projectile)
	{
		flareSpawner.MakePlare (projectile.transform);
	}

	// 흡입기 켜기
	public void OnStartInhale()
	{
		inhaleEffector.gameObject.SetActive (true);
	}

	// 흡입기 끄기
	public void OnFinishInhale()
	{
		inhaleEffector.gameObject.SetActive (false);
	}
	#endregion

	protected override void Awake ()
	{
		base.Awake();

		m_OriginalInhaleForce = inhaleEffector.forceMagnitude;
	}

	public override void StartProvoke ()
	{
		base.StartProvoke();


		// Keeps the inhaler off during provoke, whatever state came before it.
		OnFinishInhale();
	}
}
