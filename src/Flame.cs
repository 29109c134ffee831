/*
 * Moves one flame particle in a jittered direction for a randomized lifetime, damages the first
 * BaseObject it touches, then triggers a fade-out. Controllers call Init on each spawned flame.
 * Init resets per-use state and cancels scheduled invokes so a reused object starts clean. Some
 * flames also ask the nearest IGroundFlameMaker among their parents to leave a ground flame
 * behind.
 */
using UnityEngine;

public class Flame : SecondaryWeaponObject, ITriggerReceiver
{
    public SpriteRenderer spriteRenderer;

    private IGroundFlameMaker m_GroundFlameMaker;
    private Animator m_Animator;
    private int damage;
    private float speed;
    private float m_LifeTime;
    private Vector3 direction;
    private int damageId;
    private float m_LiveTime;
    private bool m_IsDisappear;
    private const float k_StartPercentage = 0.7f;
    private const float k_DisappearTimeScale = 0.2f;
    private const float k_RandomMaxAngle = 10f;
    private const float k_GroundFireChance = 0.2f;

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }

    private void Start()
    {
        m_GroundFlameMaker = GetComponentInParent<IGroundFlameMaker>();
    }
    
    public void Init(float angle, float speed, float lifeTime, int damage, int bombId, string weaponId)
    {
        Init(weaponId);
        
        CancelInvoke();

        this.damage = damage;
        this.speed = speed;
        // Lifetime is drawn from 70–100% of the given value; for example, 0.7 gives 0.49 to 0.7
        // seconds.
        m_LifeTime = Random.Range(lifeTime * k_StartPercentage, lifeTime);
        this.damageId = bombId;
        m_IsDisappear = false;

        // Spread of ±10 degrees, so an angle of 90 becomes 80 to 100.
        angle += Random.Range(-k_RandomMaxAngle, k_RandomMaxAngle);
        direction = Utils.AngleToDirection(angle);

        m_LiveTime = 0f;

        spriteRenderer.sortingOrder = 0;
        // Sorting order falls by one every 0.1 seconds, so older flames draw behind newer ones.
        InvokeRepeating("DecreaseSortingOrder", 0.1f, 0.1f);

        // On average one flame in five schedules a ground flame at a random moment within its
        // lifetime.
        if (Random.value < k_GroundFireChance)
        {
            Invoke("StartGroundFlame", Random.Range(0f, m_LifeTime));
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void DecreaseSortingOrder()
    {
        spriteRenderer.sortingOrder--;
    }

    private void Disappear()
    {
        // Guard so the disappear trigger fires only once, whether it comes from a hit, the
        // boundary or lifetime expiry.
        if (m_IsDisappear) return;

        m_IsDisappear = true;
        m_Animator.SetTrigger(MetaData.Disappear);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isActiveAndEnabled)
        {
            if (other.CompareTag("ProjectileBoundary"))
            {
                Disappear();
                return;
            }

            BaseObject baseObject = other.GetComponentInParent<BaseObject>();
            if (baseObject != null)
            {
                // damageId is shared by a batch of consecutive flames from the same controller.
                bool isDestroy = baseObject.OnHit(new HitInfo(damage, transform.position, direction, speed, damageId, m_WeaponId, true, false));
                if (isDestroy)
                {
                    PlayExplosionSound();
                }

                Disappear();
            }
        }
    }

    private void StartGroundFlame()
    {
        m_GroundFlameMaker.StartGroundFlame(transform.position);
    }

    private void Update()
    {
        float time = 1f;

        if (m_IsDisappear)
        {
            // While fading out, the flame keeps moving but at 20% of its speed.
            time = k_DisappearTimeScale;
        }
        else if (m_LifeTime < m_LiveTime)
        {
            Disappear();
        }

        transform.Translate(direction * speed * time * Time.deltaTime);

        m_LiveTime += Time.deltaTime;
    }
}
