/*
 * Specialises Player for a jet ski shooting stage: it drives the gun and fire effect, vehicle
 * sounds, the jet ski's sprite sorting and wave and splash scaling, and custom die, revive and
 * immortal sequences. On death StartDieEffect sets a flag that Update follows, moving the player
 * along y until the entry height, where the map speed switches to its PlayerDie state. Revive
 * turns simulation off and force-moves back to the play height, and FinishRevive then turns it on
 * again and collects dropped items.
 */
using UnityEngine;

public sealed class ShootingPlayer : Player
{
    public AudioClip initClip;
    public AudioClip startClip;
    public GameObject jetSkiObject;
    public Transform jetSkiWaveTransform;
    public Transform jetSkiSplashTransform;
    public GameObject jetSkiFireEffectObject;
    public JetSkiGunController jetSkiGunController;
    public AudioClip vehicleLoopClip;
    public GameObject emoticonObject;

    private SpriteRenderer[] m_JetSkiSpriteRendererArray;
    /// <summary>
    /// Per-renderer sorting orders captured in Awake, used in LateUpdate as offsets from the
    /// player's own order.
    /// </summary>
    private int[] m_OriginalJetSkiSortingOrderArray;
    private SpriteRenderer m_JetSkiSplashSpriteRenderer;
    private PointExplosion m_PointExplosion;

    /// <summary>
    /// Set by StartDieEffect and cleared in Update once the entry height is reached, or by Init and
    /// Revive.
    /// </summary>
    private bool m_IsDieForceMove = false;

    protected override void Awake()
    {
        base.Awake();

        m_JetSkiSpriteRendererArray = jetSkiObject.GetComponentsInChildren<SpriteRenderer>();
        m_OriginalJetSkiSortingOrderArray = new int[m_JetSkiSpriteRendererArray.Length];
        for (int i = 0; i < m_JetSkiSpriteRendererArray.Length; i++)
        {
            m_OriginalJetSkiSortingOrderArray[i] = m_JetSkiSpriteRendererArray[i].sortingOrder;
        }

        if (jetSkiSplashTransform != null)
        {
            m_JetSkiSplashSpriteRenderer = jetSkiSplashTransform.GetComponent<SpriteRenderer>();
        }

        m_PointExplosion = GetComponent<PointExplosion>();
    }

    public override void Init()
    {
        base.Init();

        m_IsDieForceMove = false;

        jetSkiGunController.Init();
        m_PointExplosion.Init();

        StopGunFire();

        // Intermediate stages overwrite the public loop clip with null, and the cleared field is
        // also what Revive passes later.
        if (StageManager.Instance.stageType == StageManager.StageType.Intermediate)
        {
            vehicleLoopClip = null;
        }

        SoundManager.Instance.PlayEffect2Loop(vehicleLoopClip);
        SoundManager.Instance.PlayEffect(initClip);
    }

    public override void Revive()
    {
        base.Revive();

        m_IsDieForceMove = false;

        SetSimulated(false);
        // Keeps x and z and moves only to the play height; FinishRevive is the callback given to
        // StartForceMove.
        StartForceMove(new Vector3(transform.position.x, StageManager.Instance.playerPlayPosition.y, transform.position.z), FinishRevive);

        SoundManager.Instance.PlayEffect2Loop(vehicleLoopClip);
        StageManager.Instance.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.GamePlay);
    }

    public void StopGunFire()
    {
        jetSkiFireEffectObject.SetActive(false);
        jetSkiGunController.StopWeapon();
    }

    protected override void StartReviveZoomAndInteractable()
    {
        SetUserControllerInteractable(false);
    }

    protected override void FinishReviveZoomAndInteractable()
    {
        SetUserControllerInteractable(true);
    }

    protected override void Update()
    {
        base.Update();

        if (m_IsDieForceMove)
        {
            var position = transform.position;
            // Each frame the player shifts along local y by shootingMapSpeed times deltaTime until
            // it is at or below the entry height.
            if (position.y <= StageManager.Instance.playerEntryPosition.y)
            {
                m_IsDieForceMove = false;
                StageManager.Instance.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.PlayerDie);
            }
            else
                transform.Translate(0f, StageManager.Instance.shootingMapSpeed * Time.deltaTime, 0f);
        }
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        for (int i = 0; i < m_JetSkiSpriteRendererArray.Length; i++)
        {
            // Rebuilt every frame so the jet ski follows changes to the player's sorting order:
            // with player order 100 and a captured child order 2, the child draws at 102.
            m_JetSkiSpriteRendererArray[i].sortingOrder = m_SpriteRenderer.sortingOrder + m_OriginalJetSkiSortingOrderArray[i];
        }

        if (m_JetSkiSplashSpriteRenderer != null)
        {
            // The splash always draws 10 above the player.
            m_JetSkiSplashSpriteRenderer.sortingOrder = m_SpriteRenderer.sortingOrder + 10;
        }

        const float k_MinWave = 0.7f;
        const float k_MaxWave = 1f;
        const float k_MinSplash = 0.5f;
        const float k_MaxSplash = 1f;

        if (jetSkiWaveTransform != null)
        {
            // Vertical direction is mapped from the -1..1 range onto a wave height scale of 0.7..1
            // (0.5..1 for the splash), leaving x and z scale untouched.
            jetSkiWaveTransform.localScale = new Vector3(jetSkiWaveTransform.localScale.x, Utils.MapInterval(m_Direction.y, -1, 1, k_MinWave, k_MaxWave), jetSkiWaveTransform.localScale.z);
        }

        if (jetSkiSplashTransform != null)
        {
            jetSkiSplashTransform.localScale = new Vector3(jetSkiSplashTransform.localScale.x, Utils.MapInterval(m_Direction.y, -1, 1, k_MinSplash, k_MaxSplash), jetSkiSplashTransform.localScale.z);
        }
    }

    protected override void StartDieEffect()
    {
        SoundManager.Instance.StopEffect2Loop();
        ExplosionManager.Instance.StartHitExplosion(transform.position);
        m_PointExplosion.StartExplosion();

        // Update picks up this flag to run the post-death movement.
        m_IsDieForceMove = true;
    }

    public void StartGunFire()
    {
        jetSkiFireEffectObject.SetActive(true);
        jetSkiGunController.StartWeapon();
    }

    public override void SetMoveState(float horizontal, float vertical, float distance)
    {
        SetState(MovingObject.State.Move, false);

        m_Direction.x = horizontal;
        m_Direction.y = vertical;

        float modifiedHorizontal = 0f;

        // Horizontal animator input is snapped with a 0.5 threshold: 0.3 gives 0, 0.6 gives 1, and
        // exactly -0.5 stays 0; vertical is passed unchanged, and m_Direction keeps both raw
        // values for the LateUpdate scaling.
        if (horizontal > 0.5f)
            modifiedHorizontal = 1f;
        else if (horizontal < -0.5f)
            modifiedHorizontal = -1f;

        m_Animator.SetFloat(MetaData.inputHorizontalHashID, modifiedHorizontal);
        m_Animator.SetFloat(MetaData.inputVerticalHashID, vertical);
    }

    protected override void StartImmortal()
    {
        invincible = true;

        const float SHOOTING_PLAYER_IMMORTAL_DURATION = 5f;

        // Invoke finds FinishImmortal by name on this object, so that method must keep its name
        // for the 5 second invincibility to end.
        Invoke("FinishImmortal", SHOOTING_PLAYER_IMMORTAL_DURATION);

        StartBlinkReviveColor();
    }

    private void FinishRevive()
    {
        // Re-enables the simulation that Revive turned off, then gathers all dropped items.
        SetSimulated(true);
        ItemManager.Instance.ObtainAllDropItems();
    }
}
