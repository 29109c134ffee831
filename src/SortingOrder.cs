/*
 * Every frame sets this sprite's sortingOrder to -100 times (y plus positionOffsetY), so lower
 * objects draw in front. It also runs in edit mode and draws the offset pivot as a gizmo.
 */
using UnityEngine;

/// <summary>
/// position.y가 적을수록 위에 보여지는 스프라이트의 SortingOrder값을 변경하는 컴포넌트
/// </summary>
[ExecuteInEditMode()]
public class SortingOrder : MonoBehaviour
{
    private SpriteRenderer viewRenderer;
    public float positionOffsetY;

    void Awake()
    {
        this.viewRenderer = this.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Example: y 1.5 with offset -0.2 gives 1.3 * -100 = -130. The int cast truncates, so
        // positions less than 0.01 apart can share an order.
        this.viewRenderer.sortingOrder = (int)((this.transform.position.y + this.positionOffsetY) * -100f);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Vector3 pos = transform.position;
        pos.y += positionOffsetY;
        Gizmos.DrawSphere(pos, 0.13f);
    }
}
