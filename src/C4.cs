/*
 * Drives one placed C4 charge through the Idle, Install, WaitExplosion and Explosion states. Init
 * starts the install countdown, and during it the charge follows the player while Update fills the
 * weapon timer panel. When the countdown ends, the charge stops following and tells the shared
 * C4Controller that it can be detonated. StartDie runs a coroutine that fires a staggered cluster
 * of circle explosions. OnDeactive then returns the charge to Idle and lets the controller start
 * its cool time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(FollowObject))]
public class C4 : PrimaryWeaponObject
{
    public enum State
    {
        Idle,
        Install,
        WaitExplosion,
        Explosion,
    }

	public float installDelay = 1.5f;
	public int extraExplosionCount;
	public AudioClip bombPlant;
	public AudioClip bombRemote;
	public FollowObject followObject;

    private float m_InstallDelay;
    private State m_State;
    /// <summary>
    /// Static, so every C4 instance shares the controller that the first Init call finds in a
    /// parent object.
    /// </summary>
    private static C4Controller m_C4Controller;

    private const float k_ExplosionInterval = 0.05f;
    private const float k_InsideExplosionRange = 0.2f;
	private const float k_OutsideExplosionRange = 0.5f;

    public bool CanPlayerMove()
    {
        if (m_State == State.Install)
        {
            return false;
        }
        return true;
    }

    public void Init(int newDamage, float newInstallDelay, int newExtraExplosionCount, string weaponId)
    {
        m_Damage = newDamage;
        installDelay = newInstallDelay;
		extraExplosionCount = newExtraExplosionCount;

        // Called after m_Damage is assigned, because the base Init scales the current m_Damage
        // with the helmet bonus.
        Init(weaponId);

        m_State = State.Install;
        m_InstallDelay = installDelay;
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Active();

        if (m_C4Controller == null)
        {
            m_C4Controller = GetComponentInParent<C4Controller>();
        }

        // The offset is the charge's position minus the player's, so the charge keeps its
        // placement relative to the player until Update calls Stop.
        followObject.Init(SceneSingleton<StageManager>.Instance.playerObject.transform, transform.position - SceneSingleton<StageManager>.Instance.playerObject.transform.position);
    }

    public State state
    {
        get
        {
            return m_State;
        }
    }

    public bool CancelInstall()
    {
        // Returns false in any state but Install, so a planted charge that is waiting for
        // detonation cannot be cancelled. The caller uses the result to decide whether to clear
        // the player and bomb collision.
        if (m_State != State.Install)
        {
            return false;
        }

        SoundManager.Instance.StopEffect();
        OnDeactive();
        return true;
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
        m_State = State.Idle;

        m_C4Controller.C4Deactived();
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();
    }

    protected override void StartDie()
    {
        base.StartDie();
        SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();

		m_State = State.Explosion;

        StartCoroutine(StartExplosion());

        SoundManager.Instance.StopEffectLoop();
        SoundManager.Instance.PlayEffect(bombRemote);
    }

    protected void Update()
    {
        if (m_State != State.Install)
        {
            return;
        }

        if (m_InstallDelay <= 0f)
        {
            m_State = State.WaitExplosion;
            m_C4Controller.ReadyToExplosion();
            SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.Deactive();
			SceneSingleton<WeaponManager>.Instance.SetPrimaryButtonInteractable();

            SoundManager.Instance.PlayEffect(bombPlant);

            followObject.Stop();
        }
        else
        {
            m_InstallDelay -= Time.deltaTime;
            // Progress is the elapsed fraction: with installDelay 1.5 and 0.5 seconds left, 1 -
            // 0.5 / 1.5 gives about 0.67.
            SceneSingleton<WeaponManager>.Instance.weaponTimerPanel.SetTimerValue(1f - m_InstallDelay / installDelay);
        }
    }

    private IEnumerator StartExplosion()
    {
        // Keeps a second StartDie from launching another explosion sequence.
        if (m_IsDead == false)
        {
            m_IsDead = true;

            yield return new WaitForSeconds(0.1f);

            SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.5f, 0.017f);
            PlayExplosionSound();

			int bombId = ++WeaponManager.primaryBombId;
            // Captured once so that every blast centers on where the charge stood when it was
            // detonated.
            Vector3 position = transform.position;

            // The four inner blasts land at the diagonal offsets (-0.2, 0.2), (0.2, -0.2), (-0.2,
            // -0.2) and (0.2, 0.2), each 0.05 seconds apart, after an initial 0.1 second wait.
            Vector3 explosionPos = Vector3.zero;
			explosionPos.x = -k_InsideExplosionRange;
			explosionPos.y = k_InsideExplosionRange;
            SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(position + explosionPos, m_Damage, bombId ,m_WeaponId);
            yield return new WaitForSeconds(k_ExplosionInterval);

			explosionPos.x = k_InsideExplosionRange;
			explosionPos.y = -k_InsideExplosionRange;
            SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(position + explosionPos, m_Damage, bombId ,m_WeaponId);
            yield return new WaitForSeconds(k_ExplosionInterval);

            explosionPos.x = -k_InsideExplosionRange;
			explosionPos.y = -k_InsideExplosionRange;
            SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(position + explosionPos, m_Damage, bombId ,m_WeaponId);
            yield return new WaitForSeconds(k_ExplosionInterval);

            explosionPos.x = k_InsideExplosionRange;
			explosionPos.y = k_InsideExplosionRange;
            SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(position + explosionPos, m_Damage, bombId, m_WeaponId);
            yield return new WaitForSeconds(k_ExplosionInterval);

            // Extra blasts land 0.5 units away in random directions. With extraExplosionCount 2
            // there are six blasts, and OnDeactive runs about 0.1 + 6 × 0.05 = 0.4 seconds after
            // the coroutine starts.
            for (int i = 0; i < extraExplosionCount; ++i)
            {
                Vector3 direction = Utils.AngleToDirection(Random.Range(0f, 360f));
                SceneSingleton<ExplosionManager>.Instance.StartCircleExplosion(position + (k_OutsideExplosionRange * direction), m_Damage, bombId, m_WeaponId);
                yield return new WaitForSeconds(k_ExplosionInterval);
            }

            OnDeactive();
        }
    }
}
