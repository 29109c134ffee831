/*
 * Simulates a thrown stick bomb in a top-down 2D scene. The root transform slides along the ground
 * while the body child rises and falls on its local y to fake height, bouncing and spinning. Init
 * resets all per-throw state and then calls PostInit so subclasses can adjust it. Update then
 * counts the fuse down, moves the bomb and re-sorts its sprite each frame until death. StartDie
 * runs once, starts the explosion coroutine, and fires and clears the one-shot callback; the
 * coroutine deactivates the object when it ends. As the fuse runs low, the body blinks faster and
 * finally holds the blink sprite.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class StickBomb : BaseObject
{

    public Transform bodyTransform;
    public Transform shadowTransform;

    protected SpriteRenderer bodySpriteRenderer; // get component

    public Sprite blinkSprite;
    private Sprite originalSprite;
    public AudioClip bounceClip;
    public AudioClip[] explosionClipArray;
    public AudioClip readyClip;

    #region Run time valuable
    // fuse
    public float fuseTime = 1f;
    protected float curFuseTime;
    /// <summary>
    /// Read pairwise by index: (-0.2, 0.2), (0.2, -0.2), (-0.2, -0.2), (0.2, 0.2), so the four
    /// bursts land on the corners of a 0.4-unit square around the bomb.
    /// </summary>
    private static readonly float[] _explosionPositionsX = new[] { -0.2f, 0.2f, -0.2f, 0.2f };
    private static readonly float[] _explosionPositionsY = new[] { 0.2f, -0.2f, -0.2f, 0.2f };
    // move
    private Vector3 moveDirection;
    private float linearSpeed;
    /// <summary>
    /// Public because the thrower scales launch speed by it. Decaying speed by (1 - k*dt) each
    /// frame gives a slide of about speed/k, so a launch speed of distance*2.5 stops near that
    /// distance, e.g. 4 * 2.5 = 10 units/s.
    /// </summary>
    public const float k_LinearDrag = 2.5f;

    private const float BACK_DRAG_RATE = 0.6f;
    private float heightSpeed;
    private const float BOUND_RATE = 1.3f;
    private const float MIN_LIMIT_LINEAR_SPEED = 0.3f;
    /// <summary>
    /// Compared with the int boundCount: after four ground contacts the vertical motion stops, and
    /// the spin gets the extra ROTATE_DRAG_RATE damping.
    /// </summary>
    private const float MAX_BOUND = 4f;
    private int boundCount;
    private const float GRAVITY = 9.8f;

    // blink
    private int blinkPhase = 0;

    // rotate
    private float angularSpeed;

    // start die callback
    protected System.Action<StickBomb> startDieCallback;
    private const float ROTATE_DRAG_RATE = 3;
    /// <summary>
    /// Set by StartDie and cleared by Init; it stops Update and makes repeat StartDie calls return
    /// early.
    /// </summary>
    protected bool m_IsDead;


    private const float EXPLOSION_DELAY = 0.05f;
    private const float EXPLOSION_SOUND_DELAY = 0.1f;
    /// <summary>
    /// Blink schedule by remaining fuse: at 3 s or less the sprite blinks every 0.4 s, at 1.5 s or
    /// less every 0.2 s, and at 0.5 s or less it holds the blink sprite and plays readyClip.
    /// </summary>
    private const float NORMAL_SPRITE_BLIND_DURATION = 3f;
    private const float BLIND_SPRITE_INTERVAL_PHASE_1 = 0.4f;
    private const float BLIND_SPRITE_INTERVAL_PHASE_2 = 0.2f;
    private const float BLIND_START_TIME_PHASE_1 = 1.5f;
    private const float BLIND_START_TIME_PHASE_2 = 0.5f;
    #endregion


    protected override void Awake()
    {
        base.Awake();
        bodySpriteRenderer = bodyTransform.GetComponent<SpriteRenderer>();

        originalSprite = bodySpriteRenderer.sprite;
    }

    protected override void OnValidate()
    {
        base.OnValidate();
    }

    public virtual void Init(Vector3 position, Vector3 direction, float speed, float height = 0, float heightSpeed = 0, float angularSpeed = 0)
    {
        base.Init();

        transform.position = position;

        moveDirection = direction;
        linearSpeed = speed;

        // Height lives only in the body's local y, so the root stays on the ground line that
        // drives movement and sorting order.
        bodyTransform.localPosition = Vector3.up * height;
        this.heightSpeed = heightSpeed;
        boundCount = 0;

        this.angularSpeed = angularSpeed;

        blinkPhase = 0;
        // Set before PostInit so an override can replace it.
        curFuseTime = fuseTime;

        m_IsDead = false;


        PostInit();
    }

    protected virtual void PostInit()
    {

    }

    public void SetStartDieCallback(System.Action<StickBomb> startDieCallback)
    {
        this.startDieCallback = startDieCallback;
    }

    private void Update()
    {
        if (m_IsDead)
        {
            return;
        }

        // The fuse is checked before moving, so the frame that calls StartDie still moves and
        // re-sorts the bomb once.
        UpdateFuseTimer();
        UpdateMove();

        ChangeSortingOrder();
    }

    private void UpdateFuseTimer()
    {
        // A fuse that starts at zero or below makes the bomb die on its first Update.
        if (curFuseTime <= 0)
        {
            StartDie();
        }
        else
        {
            SetBlinkPhase();
            curFuseTime -= Time.deltaTime;
        }
    }

    private void UpdateMove()
    {

        // linear speed
        if (linearSpeed > MIN_LIMIT_LINEAR_SPEED)
        {
            // Translate defaults to local space, so moveDirection is applied along the root's own
            // axes.
            transform.Translate(moveDirection * linearSpeed * Time.deltaTime);
            linearSpeed *= 1 - (k_LinearDrag * Time.deltaTime);
        }

        // heightSpeed
        if (boundCount < MAX_BOUND)
        {
            bodyTransform.localPosition += Vector3.up * heightSpeed * Time.deltaTime;
            heightSpeed -= GRAVITY * Time.deltaTime;

            if (bodyTransform.localPosition.y <= 0)
            {
                // The bounce sound plays only on the first ground contact.
                if (boundCount == 0)
                {
                    SoundManager.Instance.PlayEffect(bounceClip);
                }
                boundCount++;
                // Snapping to zero stops the body from resting below the ground line after a frame
                // overshoots it.
                bodyTransform.localPosition = Vector3.zero;
                float amount = Mathf.Abs(heightSpeed);
                // On impact heightSpeed is negative, so adding 1.3 times its magnitude leaves 0.3
                // of it pointing up. For example, -5 becomes 1.5, so each bounce is lower than the
                // one before.
                heightSpeed += amount * BOUND_RATE;
            }
        }
        else
        {
            angularSpeed *= 1.0f - (ROTATE_DRAG_RATE * Time.deltaTime);
        }

        bodyTransform.Rotate(Vector3.forward * angularSpeed * Time.deltaTime);

        RotateShadow();

        // This drag applies every frame, on top of the ROTATE_DRAG_RATE damping once bouncing has
        // ended.
        angularSpeed *= 1.0f - (BACK_DRAG_RATE * Time.deltaTime);
    }

    protected virtual void RotateShadow()
    {
        shadowTransform.Rotate(Vector3.forward * angularSpeed * Time.deltaTime);
    }

    protected override void StartDie()
    {

        if (m_IsDead)
        {
            return;
        }

        m_IsDead = true;
        base.StartDie();


        StartCoroutine(StartExplosion());

        if (startDieCallback != null)
        {
            // The callback is cleared after it fires, and Init never clears it, so a reused bomb
            // calls a callback again only after SetStartDieCallback is called again.
            startDieCallback(this);
            startDieCallback = null;
        }
    }

    protected virtual System.Collections.IEnumerator StartExplosion()
    {
        // 폭팔 이펙트 나타나는 부분
        SceneSingleton<CameraManager>.Instance.Shake(.3f, 0.3f);
        SoundManager.Instance.PlayEffectNoOverlap(explosionClipArray[Random.Range(0, explosionClipArray.Length)], EXPLOSION_SOUND_DELAY);
        var offset = Vector3.zero;
        // Four bursts 0.05 s apart, so the object deactivates about 0.2 s after the first burst;
        // each burst uses the bomb's position at that moment.
        for (int i = 0; i < 4; i++)
        {
            offset.x = _explosionPositionsX[i];
            offset.y = _explosionPositionsY[i];
            SceneSingleton<ExplosionManager>.Instance.StartStickBombExplosion(transform.position + offset);
            yield return new WaitForSeconds(EXPLOSION_DELAY);
        }


        OnDeactive();
    }


    protected virtual void ChangeSortingOrder()
    {
        // Lower on screen draws in front: y = 1.5 gives order -150 and y = -2 gives 200. The int
        // cast truncates, so positions within 0.01 units share an order.
        bodySpriteRenderer.sortingOrder = (int)(transform.position.y * -100);
    }

    private void SetNormalColor()
    {
        bodySpriteRenderer.sprite = originalSprite;
    }


    private void SetRedColor()
    {
        bodySpriteRenderer.sprite = blinkSprite;
    }

    /// <summary>
    /// Cancelling the pending restore first keeps an earlier Invoke from reverting this blink
    /// early; each blink shows the blink sprite for 0.1 s.
    /// </summary>
    private void BlinkDangerColor()
    {
        CancelInvoke("SetNormalColor");
        SetRedColor();
        Invoke("SetNormalColor", 0.1f);
    }

    /// <summary>
    /// Cancelling first keeps only one repeating schedule alive; the zero start delay makes the
    /// first blink immediate.
    /// </summary>
    private void StartBlinkDangerColor(float delay)
    {
        CancelInvoke("BlinkDangerColor");

        InvokeRepeating("BlinkDangerColor", 0, delay);
    }

    private void StopBlinkAndSetRedColor()
    {
        // Both scheduled calls are cancelled so neither a repeat nor a pending restore can replace
        // the blink sprite afterwards.
        CancelInvoke("BlinkDangerColor");
        CancelInvoke("SetNormalColor");

        SetRedColor();
    }

    /// <summary>
    /// The branches are else-if, so at most one phase advances per frame. With the default 1 s
    /// fuse, phases 1 and 2 start on two successive frames, and phase 3 starts once 0.5 s remain.
    /// </summary>
    private void SetBlinkPhase()
    {
        if (blinkPhase == 0 && curFuseTime <= NORMAL_SPRITE_BLIND_DURATION)
        {
            blinkPhase = 1;
            StartBlinkDangerColor(BLIND_SPRITE_INTERVAL_PHASE_1);
        }
        else if (blinkPhase == 1 && curFuseTime <= BLIND_START_TIME_PHASE_1)
        {
            blinkPhase = 2;
            StartBlinkDangerColor(BLIND_SPRITE_INTERVAL_PHASE_2);
        }
        else if (blinkPhase == 2 && curFuseTime <= BLIND_START_TIME_PHASE_2)
        {
            blinkPhase = 3;
            StopBlinkAndSetRedColor();

            SoundManager.Instance.PlayEffectNoOverlap(readyClip, 0.5f);
        }
    }

}
