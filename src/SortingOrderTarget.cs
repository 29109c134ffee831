/*
 * Every frame copies another sprite renderer's sortingOrder plus offsetSortingOrder onto this
 * object's renderer, so it stays layered relative to that target.
 */
using UnityEngine;

/// <summary>
/// 他のSpriteRendererのレイヤをそのまま受け取ってきちんと登録してくれる
/// </summary>
public class SortingOrderTarget : MonoBehaviour
{
    private SpriteRenderer thisSpriteRenderer;
    private SpriteRenderer targetSpriteRenderer;
    public int offsetSortingOrder;

    void Awake()
    {
        this.thisSpriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // SetTargetSpriteRenderer must be called before the first Update, because the target field
        // starts out null.
        this.thisSpriteRenderer.sortingOrder = this.targetSpriteRenderer.sortingOrder + this.offsetSortingOrder;
    }

    public void SetTargetSpriteRenderer(SpriteRenderer targetSpriteRenderer)
    {
        this.targetSpriteRenderer = targetSpriteRenderer;
    }
}
