/*
 * Fires pooled bullets from above the player while the firing flag is set, one each time the timer
 * passes fireInterval. Init must run before StartWeapon, because it finds the player the shots
 * start from. StopWeapon ends firing, finishes the player's attack, and replaces the loop sound
 * with the finish clip.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class JetSkiGunController : ObjectPoolController
{
    public ObscuredInt damage = 1000;
    public float fireInterval = 0.15f;

    public AudioClip fireLoopClip;
    public AudioClip fireFinishClip;
    public GameObject bulletObject;
    public GameObject shootingHitDustPrefab;
    public GameObject shootingHitEffectPrefab;

    public float bulletSpeed = 10f;
    /// <summary>
    /// A world offset added to the player's position, so bullets start 0.85 units above the player.
    /// </summary>
    private Vector3 m_WorldStartPosition = new Vector3(0, 0.85f, 0);

    private Player m_Player;

    private bool m_IsFiring;
    private float m_FireTimer;

    void Update()
    {
        if (!m_IsFiring)
        {
            return;
        }

        // 타이머 처리
        if (m_FireTimer > fireInterval)
        {
            m_FireTimer = 0;
            StartFire();
        }
        else
        {
            m_FireTimer += Time.deltaTime;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        
        // The bullet requests ShootingHitDust on every hit and ShootingHitEffect on every fourth
        // hit, so both are preloaded here.
        SceneSingleton<ExplosionManager>.Instance.Load(shootingHitDustPrefab, 10, true);
        SceneSingleton<ExplosionManager>.Instance.Load(shootingHitEffectPrefab, 4, true);
    }
    
    private void StartFire()
    {
        // Each bullet takes its own id from the shared primaryBombId counter.
        WeaponManager.primaryBombId++;
        GameObject bulletObject = GetObject(this.bulletObject.name);
        bulletObject.transform.position = m_Player.transform.position + m_WorldStartPosition;
        JetSkiGunBullet bullet = bulletObject.GetComponent<JetSkiGunBullet>();
        bullet.Init((int)damage, this.bulletSpeed, WeaponManager.primaryBombId, "JetSkiGun");
    }

    public void StartWeapon()
    {
        m_IsFiring = true;
        SoundManager.Instance.PlayEffectLoop(fireLoopClip);
    }

    public void StopWeapon()
    {
        // Calling this when not firing returns early, so OnFinishAttack and the finish clip do not
        // repeat.
        if (!m_IsFiring)
        {
            return;
        }

        m_IsFiring = false;
        m_Player.OnFinishAttack();
        SoundManager.Instance.StopEffectLoop();
        SoundManager.Instance.PlayEffect(fireFinishClip);
    }

    // 초기화
    public override void Init()
    {
        base.Init();
        if (m_Player == null)
        {
            m_Player = SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>();
        }

        m_IsFiring = false;
        // StartWeapon does not reset the timer; only this reset makes the first shot after Init
        // wait a full interval.
        m_FireTimer = 0;
    }
}
