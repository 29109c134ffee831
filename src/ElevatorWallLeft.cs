/*
 * Fits the left elevator wall to the map. The outside piece is pinned just inside the map's left
 * edge, and the middle piece is stretched to fill the gap up to the inside piece, which stays
 * where it is. The BoxCollider2D is then resized to span all three pieces plus a margin.
 */
using UnityEngine;



public class ElevatorWallLeft : MonoBehaviour
{
    public Transform wallOutside;
    public Transform wallMiddle;
    public Transform wallInside;

    BoxCollider2D collider2d;

    const float widthGapBetweenElevatorBottom = 0.2f;
    const float inAndOutColliderGap = 0.5f;



    private void Awake()
    {
        this.collider2d = GetComponent<BoxCollider2D>();
    }

    public void Init(Bounds mapBounds)
    {
        Bounds outsideBounds = wallOutside.GetComponent<SpriteRenderer>().bounds;
        Bounds middleBounds = wallMiddle.GetComponent<SpriteRenderer>().bounds;
        Bounds insideBounds = wallInside.GetComponent<SpriteRenderer>().bounds;

        float middleOriginSizeX = middleBounds.size.x;

        wallOutside.position = new Vector3(mapBounds.min.x + outsideBounds.extents.x + widthGapBetweenElevatorBottom, wallOutside.position.y, wallOutside.position.z);
        outsideBounds = wallOutside.GetComponent<SpriteRenderer>().bounds;

        // outsideBounds was read again after the move, so this is the gap between the moved
        // outside piece and the inside piece.
        float middleWidth = insideBounds.min.x - outsideBounds.max.x;
        wallMiddle.position = new Vector3(insideBounds.min.x - (middleWidth * 0.5f), wallMiddle.position.y, wallMiddle.position.z);
        // Scale grows by the ratio of wanted width to current width; for example, width 3 with a
        // 1.5-wide sprite at scale 1 gives scale 2.
        wallMiddle.localScale = new Vector3(middleWidth * wallMiddle.localScale.x / middleBounds.size.x, wallMiddle.localScale.y, wallMiddle.localScale.z);
        middleBounds = wallMiddle.GetComponent<SpriteRenderer>().bounds;

        // The offset moves toward negative x by half of the middle piece's growth plus half of the
        // gap.
        collider2d.offset = new Vector2((middleOriginSizeX - middleBounds.size.x - inAndOutColliderGap) * 0.5f, collider2d.offset.y);
        collider2d.size = new Vector2(outsideBounds.size.x + middleBounds.size.x + insideBounds.size.x + inAndOutColliderGap, collider2d.size.y);
    }
}
