/*
 * Moves a projectile in a wave and hits the player on contact. Init places and rotates the root
 * toward the given angle and resets the body child. Update then moves the body along its own x
 * axis at m_Speed, with a sine-driven sideways drift. Touching a ProjectileBoundary collider
 * deactivates the object.
 */
using UnityEngine;

public class WormProjectile : MonoBehaviour, ITriggerReceiver
{
    public Transform bodyTransform;
    public float sineWaveSpeed = 7f;
    public float sineWaveWidth = 0.7f;
    
    private Vector3 m_Direction;
    private float m_Speed;
    private float m_Theta;
    private bool m_IsLive;

    private void StartDie()
    {
        m_IsLive = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the body offset and the phase, so a reused object restarts from its root.
    /// </summary>
    public void Init(Vector3 startPosition, float angle, float speed)
    {
        m_Direction = Utils.AngleToDirection(angle);
        m_Speed = speed;
        transform.position = startPosition;
        transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        bodyTransform.localPosition = Vector3.zero;
        m_Theta = 0;
        m_IsLive = true;
    }

    /// <summary>
    /// Hitting the player does not end the projectile; only the boundary check below deactivates
    /// it.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isActiveAndEnabled && other.CompareTag("Player"))
        {
            var receivable = other.GetComponentInParent<BaseObject>();
            if (receivable != null)
            {
                receivable.OnHit(new HitInfo(1000, transform.position, m_Direction, m_Speed));
            }
        }

        if (other.CompareTag("ProjectileBoundary"))
        {
            StartDie();
            return;
        }
    }

    private void Update()
    {
        if (m_IsLive == false)
        {
            return;
        }

        // for sine wave
        bodyTransform.Translate(m_Speed * Time.deltaTime, Mathf.Sin(m_Theta) * sineWaveWidth * Time.deltaTime, 0);
        // At 7 rad/s, one full wave takes about 0.9 s.
        m_Theta += sineWaveSpeed * Time.deltaTime;
    }
}
