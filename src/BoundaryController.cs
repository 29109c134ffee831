using UnityEngine;

/// <summary>
/// 장애물용 바운더리 정보와, 투사체용 바운더리 정보를 가지고 있는 컴포넌트.
/// </summary>
public class BoundaryController : MonoBehaviour
{
    public MapBoundaries obstacles; ///< 장애물 바운더리 정보
    public MapBoundaries projectileBoundaries; ///< 투사체 바운더리 정보

    /// <summary>
    /// 현재 설정된 바운더리
    /// </summary>
    public Bounds activeBounds { get; set; }

    /// <summary>
    /// 장애물용 바운더리를 반환하는 함수.
    /// </summary>
    /// <returns>장애물용 바운더리</returns>
    public Bounds GetObstacleBounds()
    {
        // Derived from the obstacle colliders' current offsets, so it reflects only what the last
        // Init call set on them.
        return obstacles.GetActiveBounds();
    }
    /// <summary>
    /// 매개변수로 주어진 바운더리를 장애물 바운더리와 투사체 바운더리에 할당하는 함수.
    /// </summary>
    /// <param name="mapBounds">주어진 바운더리</param>
    public void Init(Bounds mapBounds)
    {
        // Both boundary sets receive the same map bounds; each applies its own gap.
        obstacles.Init(mapBounds);
        projectileBoundaries.Init(mapBounds);
    }
}
