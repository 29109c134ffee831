/*
 * A placed flask counts its fuse down. When the fuse reaches 0, it stops the fuse loop sound,
 * spawns one pooled explosion by the prefab's name, and passes that explosion the damage, a new
 * bomb id and the small explosion settings. Init must run before Update, because an unset fuse of
 * 0 would explode at once.
 */
using UnityEngine;

public class FlaskBomb : PrimaryWeaponObject
{
    public AudioClip bombFuseClip;
    public float fuseTime = 2.5f;
    public GameObject explosionObject;

    private float m_ExplosionRange;
    private float m_SecondExplosionDamageRate;
    private float m_FuseTimer;                      // 유효시간
    private int m_ExplosionCount;

    void Update()
    {
        // 유효시간 끝난 경우 터짐
        if (m_FuseTimer <= 0)
        {
            StartDie();
            return;
        }

        // 시간 감소
        m_FuseTimer -= Time.deltaTime;
    }

    public void Init(int newDamge, float secondExplosionDamageRate, float explosionRange, int explosionCount, string weaponId)
    {
        m_Damage = newDamge;
        m_ExplosionRange = explosionRange;
        m_ExplosionCount = explosionCount;
        m_FuseTimer = fuseTime;
        m_SecondExplosionDamageRate = secondExplosionDamageRate;
        
        SoundManager.Instance.PlayEffectLoop(bombFuseClip);
        
        Init(weaponId);
    }

    /// <summary>
    /// m_IsDead stops a repeated call from spawning a second explosion.
    /// </summary>
    protected virtual void StartExplosion()
    {
        if (m_IsDead) return;
        m_IsDead = true;

        // The explosion is looked up by explosionObject.name, a prefab that
        // FlaskBombController.Init loads into ExplosionManager.
        FlaskExplosion flaskExplosion = SceneSingleton<ExplosionManager>.Instance.StartExplosion(this.explosionObject.name, transform.position).GetComponent<FlaskExplosion>();

        WeaponManager.primaryBombId++;
        flaskExplosion.Init(m_Damage, WeaponManager.primaryBombId, m_WeaponId);
        // Init receives the full damage; the rate, count and range for the small explosions are
        // passed separately.
        flaskExplosion.SetSmallExplosion(m_SecondExplosionDamageRate, m_ExplosionCount, m_ExplosionRange);
        
        // 카메라 흔들기
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f, 0.017f, true);
        
        PlayExplosionSound();
    }
    
    protected override void StartDie()
    {
        base.StartDie();
        
        SoundManager.Instance.StopEffectLoop();
        
        // 폭파
        StartExplosion();
        OnDeactive();
    }
}
