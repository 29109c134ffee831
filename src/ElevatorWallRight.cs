using UnityEngine;

public class ElevatorWallRight : MonoBehaviour
{
	/// <summary>
	/// The outer, middle and inner pieces each need a SpriteRenderer, since Init reads their
	/// bounds.
	/// </summary>
	public Transform wallOutside;
	public Transform wallMiddle;
	public Transform wallInside;
	
	private BoxCollider2D m_Collider2D;
	private const float outsideWallOffsetFromRightCameraBounds = 0.2f;
	private const float wallCenterOofsetRate = 0.5f;

	private void Awake ()
	{
		m_Collider2D = GetComponent<BoxCollider2D>();
	}

	public void Init(Bounds mapBounds)
	{
		Bounds outerWallBounds = wallOutside.GetComponent<SpriteRenderer>().bounds;
		Bounds middleWallBounds = wallMiddle.GetComponent<SpriteRenderer>().bounds;
		Bounds innerWallBounds = wallInside.GetComponent<SpriteRenderer>().bounds;

		float middleWallSizeX = middleWallBounds.size.x;

		// 외부벽의 위치를 카메라 bounds의 우측 끝에 맞춰서 뜬다. (항상 우측 벽은 똑같은 위치에서 뜬다.)
		wallOutside.position = 
			new Vector3(mapBounds.max.x - outerWallBounds.extents.x - outsideWallOffsetFromRightCameraBounds, wallOutside.position.y, wallOutside.position.z);

		// 외벽의 크기가 카메라 우측 영역에 정해졌으므로 이제 이 사이의 간격을 벽으로 채워 줌. 중앙의 벽의 스케일을 조절함으로써 이루어질 수 있음.
		// 스프라이트 피벗은 중앙에 위치해 있으니, 벽의 중앙이 바운드의 우측 좌측 각각의 중앙점에 일치하도록 벽의 포지션을 조정해 주면 끝.
		outerWallBounds = wallOutside.GetComponent<SpriteRenderer>().bounds;

		float yscale = 0.0f;

		// Despite its name this is the horizontal gap between the outer wall's left edge and the
		// inner wall's right edge, which the middle piece is stretched to fill.
		yscale = outerWallBounds.min.x - innerWallBounds.max.x;

		wallMiddle.position = new Vector3(innerWallBounds.max.x + yscale * wallCenterOofsetRate, wallMiddle.position.y, wallMiddle.position.z);
		// Scale is rescaled by gap / current width, so a 2-unit-wide middle at scale 1 facing a
		// 5-unit gap ends at scale 2.5.
		wallMiddle.localScale = new Vector3(yscale * wallMiddle.localScale.x / middleWallBounds.size.x, wallMiddle.localScale.y, wallMiddle.localScale.z);

		// Re-read after scaling, because the collider below is sized from the stretched width.
		middleWallBounds = wallMiddle.GetComponent<SpriteRenderer>().bounds;

		// The offset shifts by half of how much the middle piece grew, keeping the collider
		// centred over the stretched wall.
		m_Collider2D.offset = new Vector2((middleWallBounds.size.x - middleWallSizeX + wallCenterOofsetRate) * wallCenterOofsetRate, m_Collider2D.offset.y);
		m_Collider2D.size = new Vector2(outerWallBounds.size.x + middleWallBounds.size.x + innerWallBounds.size.x + wallCenterOofsetRate, m_Collider2D.size.y);
	}
}
