/*
 * A placed dynamite counts its fuse down each frame and explodes when the fuse reaches 0. It
 * switches between its normal and blink sprites, blinking faster as the fuse shortens and turning
 * solid red near the end. Init resets the fuse, the blink phase and the damage values for each
 * pooled reuse, and starts the fuse loop sound. StartDie stops that sound, sends four moving
 * explosions out at right angles, then calls OnDeactive.
 */
using UnityEngine;

public class Dynamite : PrimaryWeaponObject
{
    public float fuseTime = 2.5f;
    public Sprite blinkSprite;
    public AudioClip bombFuseClip;
    
    protected SpriteRenderer m_SpriteRenderer;

    protected float m_ExplosionMoveSpeed;
    protected float m_ExplosionLifeTime;

    protected float m_FuseTimer;                    // 유효시간

    /// <summary>
    /// 0 before blinking, 1 and 2 for slow and fast blinking, and 3 for solid red; SetBlinkPhase
    /// moves it up at most one step per frame.
    /// </summary>
    protected int m_BlinkPhase;
    protected Sprite m_NormalSprite;
 
    /// <summary>
    /// The default fuseTime of 2.5 is already below this 3, so phase 1 begins on the first Update.
    /// </summary>
    protected const float k_BlinkPhase1StartTime = 3f;
    protected const float k_BlinkPhase1Delay = 0.4f;
    protected const float k_BlinkPhase2StartTime = 1.5f;
    protected const float k_BlinkPhase2Delay = 0.2f;
    protected const float k_BlinkPhase3StartTime = 0.5f;
    /// <summary>
    /// How long each blink stays red before SetNormalColor runs. In phase 1 that gives 0.1 s red
    /// and 0.3 s normal per 0.4 s cycle; in phase 2 it gives 0.1 s of each.
    /// </summary>
    protected const float k_DangerColorDelay = 0.1f;

    protected override void Awake()
    {
        base.Awake();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_NormalSprite = m_SpriteRenderer.sprite;
    }
    
    public virtual void Init(int newDamge, float explosionMoveSpeed, float explosionLifeTime, string weaponId)
    {
        m_Damage = newDamge;
        this.m_ExplosionMoveSpeed = explosionMoveSpeed;
        this.m_ExplosionLifeTime = explosionLifeTime;
        m_BlinkPhase = 0;

        m_FuseTimer = fuseTime;
        
        SoundManager.Instance.PlayEffectLoop(bombFuseClip);
        
        Init(weaponId);
    }

    protected virtual void Update()
    {
        // 유효시간 끝난 경우 터짐
        if (m_FuseTimer <= 0)
        {
            StartDie();
            return;
        }

        SetBlinkPhase();
        // 시간 감소
        m_FuseTimer -= Time.deltaTime;
    }
	
    // 폭탄 깜박이는거 멈추고 폭탄 스프라이트 붉게 처리
    protected virtual void StopBlinkAndSetRedColor()
    {
        // Both pending invokes are cancelled, so nothing turns the sprite back to normal once it
        // goes red for the last phase.
        CancelInvoke("BlinkDangerColor");
        CancelInvoke("SetNormalColor");
        SetRedColor();
    }

    protected virtual void StartExplosion()
    {
        // m_IsDead stops a repeated call from starting a second set of explosions.
        if (m_IsDead) return;
        m_IsDead = true;
        // One new id is taken per dynamite and shared by all four explosions.
        WeaponManager.primaryBombId++;
        
        // i * 90 gives angles of 0, 90, 180 and 270 degrees.
        for (int i = 0; i < 4; i++)
        {
            SceneSingleton<ExplosionManager>.Instance.StartMovingExplosion(transform.position, i * 90f, m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage, WeaponManager.primaryBombId, m_WeaponId);
        }
        
        // 카메라 흔들기
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, k_BlinkPhase1Delay, 0.017f, true);
        
        PlayExplosionSound();
    }
	
    // 폭탄 색상 설정
    protected virtual void SetNormalColor()
    {
        m_SpriteRenderer.sprite = m_NormalSprite;
    }
    protected virtual void SetRedColor()
    {
        m_SpriteRenderer.sprite = blinkSprite;
    }

    protected void SetBlinkPhase()
    {
        if (m_BlinkPhase == 0 && m_FuseTimer <= k_BlinkPhase1StartTime)
        {
            m_BlinkPhase = 1;
            StartBlinkDangerColor(k_BlinkPhase1Delay);
        }
        else if (m_BlinkPhase == 1 && m_FuseTimer <= k_BlinkPhase2StartTime)
        {
            m_BlinkPhase = 2;
            StartBlinkDangerColor(k_BlinkPhase2Delay);
        }
        else if (m_BlinkPhase == 2 && m_FuseTimer <= k_BlinkPhase3StartTime)
        {
            m_BlinkPhase = 3;
            StopBlinkAndSetRedColor();
        }
    }

    private void StartBlinkDangerColor(float delay)
    {
        // Cancelling first stops phase 1's 0.4 s repeat from running alongside phase 2's 0.2 s
        // repeat.
        CancelInvoke("BlinkDangerColor");
        InvokeRepeating("BlinkDangerColor", 0, delay);
    }
    
    protected override void StartDie()
    {
        base.StartDie();
        
        SoundManager.Instance.StopEffectLoop();
        
        // 폭파
        StartExplosion();
        OnDeactive();
    }

    protected virtual void BlinkDangerColor()
    {
        // Any pending revert is cancelled, so only one SetNormalColor is scheduled at a time, 0.1
        // s after the latest switch to red.
        CancelInvoke("SetNormalColor");
        SetRedColor();
        Invoke("SetNormalColor", k_DangerColorDelay);
    }
}
