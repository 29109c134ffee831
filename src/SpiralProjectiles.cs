/*
 * Fires repeating volleys of projectiles in a rotating spiral through the required
 * ProjectileController. Init sets the speed, interval, start angle and turn rate. StartFire arms
 * Update, which fires one volley each time accumulated time reaches fireInterval and then advances
 * initAngle by angleSpeed. Each volley spreads directionCount evenly spaced shots around a circle
 * of fireRadius, with optional slower copies per direction. isStopped is true while firing;
 * StopFire, Awake and OnDisable set it false.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class SpiralProjectiles : MonoBehaviour
{
    public string comment;


    public GameObject nameObject;
    public AudioClip[] fireClipArray;
    public int directionCount = 1;
    public float minRandomAngleDegree;
    public float maxRandomAngleDegree;
    public float fireSkipRate;
    public float fireRadius;
    public float speedMultiply = 1.0f;
    public int soundPlayPerFirecount = 2;
    public bool lookDirectionAtStart;

    private ProjectileController projectileController;

    private Transform attackTransform;
    protected float angle = 1.0f;
    protected float initAngle;
    protected float angleSpeed;
    private float rotationSpeed;

    private float fireInterval;
    private float speed;
    private float lifeTime;

    private bool isDynamicScale = false;
    private bool isStopped = false;

    private float accumTime;
    private uint fireCount;

    private float rotationAngleOffset;
    private bool autoStop = false;
    private float stopTimeOffset;

    private int parallelFireCount = 1;
    private float speedDecreasePercent;

    private const float minimumSpeed = 0.05f;

    void Awake()
    {
        projectileController = GetComponent<ProjectileController>(); //bNgL[^qÆÅÌçÜÅ¦íKL
        isStopped = false;
    }

    void OnDisable()
    {
        isStopped = false;
    }

    public void RemoveAllProjectile()
    {
        projectileController.Init();
    }

    public void Init(Transform attackTransform, float newSpeed, float fireInterval, float startAngle, float angleSpeed, float rotationSpeed = 720.0f)
    {
        isStopped = false;
        this.attackTransform = attackTransform;
        this.speed = newSpeed * speedMultiply ;
        this.fireInterval = fireInterval;
        this.angle = startAngle + 360;
        this.angleSpeed = angleSpeed;
        this.rotationSpeed = rotationSpeed;


        fireCount = 0;

        // This is integer division, so 4 directions give 90 degrees between shots and 7 give 51.
        rotationAngleOffset = 360 / directionCount;
    }

    public void SetDynamicScale(float scale)
    {
        isDynamicScale = true;
        this.scale = scale;
    }
    
    public void SetAttacakPosition(Transform attackPosition)
    {
        this.attackTransform = attackPosition;
    }

    public void SetAutoStop(float duration)
    {
        autoStop = true;
        stopTimeOffset = duration;
    }

    public void SetSpeed(float newSpeed)
    {
        this.speed = newSpeed * speedMultiply;
    }

    public void SetDiretionCount(int value)
    {
        directionCount = value;
        rotationAngleOffset = 360 / directionCount;
    }

    public void SetStartAngle(float startAngle)
    {
        angle = startAngle;
    }

    public void SetParallelFireValue(int count, float speedDecreasePercent)
    {
        this.parallelFireCount = count;
        this.speedDecreasePercent = speedDecreasePercent;
    }

    /// <summary>
    /// 1íÙÇµÄ­ËðsÈ¤
    /// </summary>
    public void FireOneShot()
    {
        Fire();
    }

    protected virtual void Fire()
    {
        // With fireSkipRate 0.25, about a quarter of volleys are dropped whole, and Update still
        // counts them in fireCount.
        if (fireSkipRate > 0.0f && UnityEngine.Random.value < fireSkipRate)
        {
            return;
        }

        for (int i = 0; i < directionCount; i++)
        {
            float decreaseSpeed = speed * speedDecreasePercent;
            float angleDegree = initAngle + i * rotationAngleOffset;

            Vector3 fireStartPosition = attackTransform.position;
            // The spawn point is pushed out along the angle before jitter, so the random offset
            // below changes the heading but not where the shot appears.
            fireStartPosition += Utils.AngleToDirectionVector3(angleDegree) * fireRadius;

            angleDegree += UnityEngine.Random.Range(minRandomAngleDegree, maxRandomAngleDegree);

            for (int j = 0; j < parallelFireCount; j++)
            {
                // Parallel copies share position and angle but slow by a fixed step. Speed 4 with
                // speedDecreasePercent 0.1 gives 4, 3.6 and 3.2 for three copies, and never less
                // than minimumSpeed.
                Projectile obj = projectileController.StartProjectile(nameObject.name, fireStartPosition, angleDegree, Mathf.Max(minimumSpeed,speed - decreaseSpeed * j), rotationSpeed, false, 0.0f, lookDirectionAtStart);

                if (isDynamicScale)
                {
                    obj.transform.localScale = new Vector3(scale, scale, 1.0f);
                }
            }
        }
    }

    private float scale = 1.0f;

    public void OnDrawGizmosSelected()
    {
        // The sphere is drawn at the world origin, not at the attack point.
        Gizmos.DrawWireSphere(Vector3.zero, fireRadius);
    }

    /// <summary>
    /// íeÌ­Ë­ð~ßÜ·
    /// </summary>
    public void StopFire()
    {
        isStopped = false;
    }

    void Update()
    {
        if (isStopped)
        {
            // Only one volley fires per frame; time beyond one interval carries over in accumTime
            // to later frames.
            if (accumTime >= fireInterval)
            {
                accumTime -= fireInterval;
                Fire();
                fireCount++;

                // With soundPlayPerFirecount 2, a random clip plays on every second volley.
                if (fireCount % soundPlayPerFirecount == 0 && fireClipArray.Length > 0)
                {
                    SoundManager.Instance.PlayEffect(fireClipArray[UnityEngine.Random.Range(0, fireClipArray.Length)]);
                }

                initAngle += angleSpeed;
            }

            accumTime += Time.deltaTime;
        }

        // The countdown runs whether or not firing is active, and once it passes zero it calls
        // StopFire every frame.
        if (autoStop)
        {
            stopTimeOffset -= Time.deltaTime;
            if (stopTimeOffset < 0)
            {
                StopFire();
            }
        }
    }

    public virtual void StartFire()
    {
        // A call made while already firing is ignored, so it does not reset the spiral angle.
        if (isStopped)
        {
            return;
        }

        isStopped = true;
        // StartFire clears autoStop, so SetAutoStop must be called after it for a timed stop to
        // take effect.
        autoStop = false;
        // Starting accumTime at fireInterval makes the first volley fire on the next Update.
        accumTime = fireInterval;
        initAngle = angle;
    }
}
