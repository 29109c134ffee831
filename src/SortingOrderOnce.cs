/*
 * Sets this object's own sortingOrder once in Awake to -100 times (y plus positionOffsetY), plus
 * offSet. Reset, which can also be run from the context menu, recomputes it.
 */
using UnityEngine;

/// <summary>
/// ここただ一回だけ呼び出される
/// </summary>
public class SortingOrderOnce : MonoBehaviour
{
    public int offSet; //子供のオーダー用
    public float positionOffsetY;
    private SpriteRenderer viewRenderer;

    void Awake()
    {
        this.viewRenderer = this.GetComponent<SpriteRenderer>();

        // posYを だんだん小さくする
        this.viewRenderer.sortingOrder= (int)((this.transform.position.y + this.positionOffsetY) * -100f) + offSet;
    }

    [ContextMenu("reset")]
    public void Reset()
    {
        Awake();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Vector3 pos = transform.position;
        pos.y += positionOffsetY;
        Gizmos.DrawSphere(pos, 0.13f);
    }
}
