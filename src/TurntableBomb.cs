/// <summary>
/// A Dynamite variant that explodes into four diagonal moving blasts and a line effect. Awake
/// preloads its effect prefabs into ExplosionManager. Update steps the sprite through the normal or
/// the blink frames, and SetRedColor and SetNormalColor choose which set is used. Init resets the
/// animation timer and frame.
/// </summary>
public class TurntableBomb : Dynamite
{
    public UnityEngine.GameObject turntableLinePrefab;
    public UnityEngine.GameObject turntableMovingExplosionPrefab;
    public UnityEngine.GameObject trailExplosionPurplePrefab;
    public UnityEngine.GameObject trailExplosionSkyPrefab;
    public UnityEngine.Sprite[] normalSpriteArray;
    public UnityEngine.Sprite[] blinkSpriteArray;
    private bool m_IsBlink;
    private float m_Timer;
    private int m_FrameCount = 0;
    private int m_ArrayLength;
    /// <summary>
    /// 0.083 s per sprite frame, about 12 frames a second.
    /// </summary>
    private const float k_FrameTime = 0.083f;

    protected override void OnValidate()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // Pool sizes: one line, four moving blasts (one per diagonal), and eight of each trail.
        SceneSingleton<ExplosionManager>.Instance.Load(turntableLinePrefab, 1, true);
        SceneSingleton<ExplosionManager>.Instance.Load(turntableMovingExplosionPrefab, 4, true);
        SceneSingleton<ExplosionManager>.Instance.Load(trailExplosionPurplePrefab, 8, true);
        SceneSingleton<ExplosionManager>.Instance.Load(trailExplosionSkyPrefab, 8, true);

        // Both sprite arrays need at least this many entries. An empty normalSpriteArray makes the
        // modulo in Update throw.
        m_ArrayLength = normalSpriteArray.Length;
    }

    public override void Init(int newDamge, float explosionMoveSpeed, float explosionLifeTime, string weaponId)
    {
        base.Init(newDamge, explosionMoveSpeed, explosionLifeTime, weaponId);

        m_Timer = 0f;
        m_FrameCount = 0;
    }

    protected override void PlayInitClip()
    {
        // The place sound plays only when exactly one bomb is out. With max 3, remain 2 gives 1
        // and plays; remain 1 gives 2 and stays silent.
        if (SceneSingleton<WeaponManager>.Instance.primaryWeaponController.maxBombCount - SceneSingleton<WeaponManager>.Instance.primaryWeaponController.remainBombCount == 1)
        {
            SoundManager.Instance.PlayEffect(initClips[UnityEngine.Random.Range(0, initClips.Length)]);
        }
    }

    protected override void SetNormalColor()
    {
        m_IsBlink = false;
    }

    protected override void SetRedColor()
    {
        m_IsBlink = true;
    }

    protected override void StartExplosion()
    {
        if (m_IsDead == true)
        {
            return;
        }

        m_IsDead = true;
        WeaponManager.primaryBombId = WeaponManager.primaryBombId + 1;

        // The angles come out as 45, 135, 225 and 315 degrees, all sharing the new primaryBombId.
        for (int i = 0; i < 4; ++i)
        {
            var trailPrefab = SceneSingleton<ExplosionManager>.Instance.StartExplosion(turntableMovingExplosionPrefab.name, this.transform.position);
            trailPrefab.GetComponent<TurntableMovingExplosion>().Init((45f + (i * 90f)), m_ExplosionMoveSpeed, m_ExplosionLifeTime, m_Damage, WeaponManager.primaryBombId, m_WeaponId);
        }
        // The second shake argument reuses the inherited k_BlinkPhase1Delay.
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, k_BlinkPhase1Delay, 0.017f, true);

        PlayExplosionSound();
        SceneSingleton<ExplosionManager>.Instance.StartExplosion(turntableLinePrefab.name, this.transform.position);
    }

    protected override void Update()
    {
        base.Update();

        m_Timer += UnityEngine.Time.deltaTime;
        // The timer resets to zero and drops any leftover time. At 60 fps, five updates (0.0833 s)
        // pass before each frame step.
        if (m_Timer > k_FrameTime)
        {
            m_Timer = 0f;
            m_FrameCount++;
        }

        if (m_IsBlink == true)
        {
            // The modulo wraps the frame count. With 4 sprites, frame 9 shows sprite 1.
            m_SpriteRenderer.sprite = blinkSpriteArray[m_FrameCount % m_ArrayLength];
        }
        else
        {
            m_SpriteRenderer.sprite = normalSpriteArray[m_FrameCount % m_ArrayLength];
        }
    }
}
