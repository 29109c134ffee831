/*
 * Fires projectiles from points spaced evenly around a circle centred on a start transform, with
 * each projectile aimed at a shared target. SetValue must run before the one-argument FireOneShot,
 * because it supplies the start transform, speed and shot count. The two-argument overload
 * replaces the stored start transform first.
 */
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class CircleStartLinearProjectiles : MonoBehaviour 
{
    public GameObject nameObject;

    public float circleRadius = 0.5f;
    public float startAngle = -90.0f;

    private ProjectileController m_ProjectileController;
    private Transform m_StartPosition;
    private float m_Speed;
    private int m_FireCount;
    
    void Awake()
    {
        m_ProjectileController = GetComponent<ProjectileController>();
    }
    public void SetValue(Transform startPosition, float speed, int fireCount)
    {
        m_StartPosition = startPosition;
        m_Speed = speed;
        m_FireCount = fireCount;
    }
    public void FireOneShot(Transform startPosition, Transform targetPosition)
    {
        m_StartPosition = startPosition;
        FireOneShot(targetPosition);
    }
    public void FireOneShot(Transform targetPosition)
    {
        // The full circle is divided by the shot count. For example, 4 shots are a quarter turn,
        // PI/2, apart.
        var angle = Mathf.PI * 2 / m_FireCount;
        var angleStart = -Mathf.PI * 0.5f;
        for (int i = 0; i < m_FireCount; i++)
        {
            // Each shot starts on the circle at circleRadius from the centre, beginning from angle
            // -PI/2.
            var startPos = this.m_StartPosition.position + Utils.AngleRadianToDirectionVector3(angleStart) * this.circleRadius;
            // Each direction is computed from that shot's own circle point, not from the centre,
            // so all the paths converge on the target.
            m_ProjectileController.StartProjectile(nameObject.name, startPos, Utils.DirectionToAngle(targetPosition.position - startPos), m_Speed, 0.0f, false, 0.0f, false, false);

            angleStart += angle;
        }
    }
}
