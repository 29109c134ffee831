/*
 * Controls one orbiting part of a mini enemy. It remembers its starting local offset, circles the
 * parent's origin at that radius, and plays spawn and death triggers. While it is alive, touching
 * the player costs its owner a life and deals the player a heavy hit.
 */
using UnityEngine;

public class Smiley_L3MiniBody : MonoBehaviour
{
    public Smiley_L3Mini smileyMini;
    public Animator animator;

    private Vector3 originalLocalPosition;

    private Vector3 rotationCenter;

    private float currentAngle;
    private float rotationSpeed;
    private float distance;
    private bool isInit;
    private bool isDead;

    public void OnDead()
    {
        // Hides the part only after SetDie has marked it dead.
        if (isDead)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnDeactive()
    {
        if (isDead)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetDefault(float rotationSpeed)
    {
        // Init runs once, so later resets return to the first pose even after orbiting has moved
        // the part.
        if (!isInit)
        {
            Init();
        }

        isDead = false;
        transform.localPosition = originalLocalPosition;
        rotationCenter = originalLocalPosition;
        // The start angle comes from the direction of the offset, converted from degrees to
        // radians for Rotation. The part ends inactive.
        currentAngle = Utils.DirectionToAngle(originalLocalPosition) * Mathf.Deg2Rad;
        this.rotationSpeed = rotationSpeed;

        animator.SetTrigger(MetaData.spawnHashId);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true only on the first call. Smiley_L3Mini relies on this to kill one part per life.
    /// </summary>
    public bool SetDie()
    {
        if (isDead)
        {
            return false;
        }

        isDead = true;
        animator.SetTrigger(MetaData.deadHashId);
        return true;
    }

    public void Init(float rotationSpeed)
    {
        if (!isInit)
        {
            Init();
        }

        isDead = false;
        transform.localPosition = originalLocalPosition;
        rotationCenter = originalLocalPosition;
        currentAngle = Utils.DirectionToAngle(originalLocalPosition) * -573f;
        this.rotationSpeed = rotationSpeed;

        animator.SetTrigger(MetaData.spawnHashId);
        gameObject.SetActive(false);
    }

    private void Init()
    {
        isInit = true;
        originalLocalPosition = transform.localPosition;
        // The orbit radius is the distance of the starting offset from the parent origin.
        distance = originalLocalPosition.magnitude;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isDead)
        {
            return;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            var player = other.gameObject.GetComponentInParent<Player>();
            if (player != null)
            {
                // Hits the owner with its full hp, which costs it one life.
                smileyMini.OnHit(new HitInfo((int)smileyMini.hp));

                player.OnHit(new HitInfo(1000, transform.position, Vector3.down, 2f));
            }
        }
    }

    public void Rotation(float deltaTime)
    {
        if (isDead)
        {
            return;
        }

        // Example: radius 1, angle 0, speed π/2 and deltaTime 1 give angle π/2 and local position
        // (0, 1). Z keeps its starting value.
        currentAngle += rotationSpeed * deltaTime;
        rotationCenter.x = Mathf.Cos(currentAngle) * distance;
        rotationCenter.y = Mathf.Sin(currentAngle) * distance;
        transform.localPosition = rotationCenter;
    }

    public bool SetDie2()
    {
        if (isDead)
        {
            return false;
        }

        isDead = true;
        animator.SetTrigger(MetaData.deadHashId);
        return true;
    }

    public void Rotation2(float deltaTime)
    {
        if (isDead)
        {
            return;
        }

        // Same orbit step as Rotation.
        currentAngle += rotationSpeed * deltaTime;
        rotationCenter.x = Mathf.Cos(currentAngle) * distance;
        rotationCenter.y = Mathf.Sin(currentAngle) * distance;
        transform.localPosition = rotationCenter;
    }
}
