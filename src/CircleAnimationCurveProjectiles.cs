/*
 * Fires a fan of curve-driven projectiles through the attached ProjectileController. Init stores
 * the fan shape and copies the stage's player attack bounds, shrinking them inward. Fire then
 * works out one end point per shot, clamps it inside those bounds and asks the controller to
 * launch the projectile named after nameObject. Init must run before Fire, because the bounds are
 * set only there.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(ProjectileController))]
public class CircleAnimationCurveProjectiles : MonoBehaviour
{
    public GameObject       nameObject;
    
    private ProjectileController m_ProjectileControl;

    private Bounds              m_MapBound;
    private float               m_StartAngleDegree;
    private float               m_AngleGapDegree;
    private float               m_RotationSpeed;
    private float               m_MoveDistance;
    private int                 m_FireCount;

    [Tooltip("맵의 경계안쪽에 탄을 날릴 보정치")]
    public float                mapAttackBoundReduce = 0.3f;

    private void Awake()
    {
        m_ProjectileControl = GetComponent<ProjectileController>();
    }

    //  애니메이션 커브 기반의 총봉 형태 총알 내밷기 초기화 (startAngleDegree      시작 각도,
    //                                                        angleGapDegree       각도 간격 (시작각 혼자면 0),
    //                                                        moveDistance         날아갈 간격,
    //                                                        fireCount            발사할 총알 개수,
    //                                                        rotationSpeed        회전 속도
    //  )
    public void Init(float startAngleDegree, float angleGapDegree, float moveDistance, int fireCount, float rotationSpeed = 0)
    {
        m_StartAngleDegree  = startAngleDegree;
        m_AngleGapDegree    = angleGapDegree;
        m_FireCount         = fireCount;
        m_RotationSpeed     = rotationSpeed;
        m_MoveDistance      = moveDistance;
        m_MapBound          = SceneSingleton<StageManager>.Instance.playerAttackBounds;
        // Expand adds to the total size, so a negative amount moves each edge in by half of it.
        // The default 0.3 pulls every side in by 0.15.
        m_MapBound.Expand(-mapAttackBoundReduce);
    }

    //  기준 각도를 중심으로 총알 내밷기
    public void Fire(Vector3 startPosition)
    {
        // Centres the fan on the start angle. With start 90, gap 15 and three shots, the angles
        // are 75, 90 and 105. A count of zero or less fires nothing.
        float                   startAngle = m_StartAngleDegree - (m_AngleGapDegree * (m_FireCount - 1)) * 0.5f;
        Vector3                 endPosition = Vector3.zero;

        for (int i = 0; i < m_FireCount; i++)
        {
            endPosition = startPosition;
            endPosition += Utils.AngleToDirectionVector3(startAngle) * m_MoveDistance;

            // Only x and y are clamped, so a shot aimed past the map edge lands on the shrunken
            // boundary instead.
            endPosition.x = Mathf.Clamp(endPosition.x, m_MapBound.min.x, m_MapBound.max.x);
            endPosition.y = Mathf.Clamp(endPosition.y, m_MapBound.min.y, m_MapBound.max.y);

            // Every shot starts from the same point; only the end point differs between shots.
            m_ProjectileControl.StartAnimationCurveProjectile(nameObject.name, startPosition, endPosition, m_RotationSpeed);

            startAngle += m_AngleGapDegree;
        }
    }
}
