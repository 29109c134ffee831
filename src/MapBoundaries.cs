using UnityEngine;

/// <summary>
/// 실제 게임 바운더리 크기보다 그려지는 바운더리의 크기가 클경우
/// 실제 바운더리를 설정해 주는 컴포넌트.
/// </summary>
public class MapBoundaries : MonoBehaviour
{
    public BoxCollider2D topCollider; ///< 위쪽 바운더리 
    public BoxCollider2D bottomCollider; ///< 아래쪽 바운더리
    public BoxCollider2D leftCollider; ///< 왼쪽 바운더리
    public BoxCollider2D rightCollider; ///< 오른쪽 바운더리

    /// <summary>
    /// Moves each wall inward by this amount, e.g. a max.y of 10 with gap 1 puts the top wall's
    /// inner face at 9.
    /// </summary>
    public float gap; ///< 실제 바운더리를 맞추기 위해 필요한 보정값
    /// <summary>
    /// 스케일 보정에 사용하는 부모 트랜스폼.
    /// </summary>
    Transform parent;

    private void Awake()
    {
        // Offsets are in local space, so world values are divided by the parent's scale; needs a
        // parent.
        this.parent = this.transform.parent;
    }

    /// <summary>
    /// 매개변수로 넘어온 바운더리에 맞춰 각 콜라이더의 위치를 설정하는 함수.
    /// </summary>
    /// <param name="mapBounds">ingame bound</param>
    public void Init(Bounds mapBounds)
    {
        Vector3 parentScale = parent.localScale;
        // Half the collider size is added so the inner face, not the centre, sits on the line.
        topCollider.offset = new Vector2(mapBounds.center.x / parentScale.x, (mapBounds.max.y - gap) / parentScale.y + topCollider.size.y * .5f);
        bottomCollider.offset = new Vector2(mapBounds.center.x / parentScale.x, (mapBounds.min.y + gap) / parentScale.y - bottomCollider.size.y * .5f);
        leftCollider.offset = new Vector2((mapBounds.min.x + gap) / parentScale.x - leftCollider.size.x * .5f, mapBounds.center.y / parentScale.y);
        rightCollider.offset = new Vector2((mapBounds.max.x - gap) / parentScale.x + rightCollider.size.x * .5f, mapBounds.center.y / parentScale.y);
    }

    /// <summary>
    /// 바운더리를 계산해서 반환하는 함수.
    /// </summary>
    /// <returns>바운더리</returns>
    public Bounds GetActiveBounds()
    {
        // Returns local-space values; with a parent scale other than 1 this differs from the world
        // bounds passed to Init.
        Vector3 center = new Vector3((rightCollider.offset.x + leftCollider.offset.x) * .5f, (topCollider.offset.y + bottomCollider.offset.y) * .5f, 0f);
        Vector3 size = new Vector3((rightCollider.offset.x - rightCollider.size.x * .5f) - (leftCollider.offset.x + leftCollider.size.x * .5f), (topCollider.offset.y - topCollider.size.y * .5f)
            - (bottomCollider.offset.y + bottomCollider.size.y * .5f), 0f);
        return new Bounds(center, size);
    }
}
