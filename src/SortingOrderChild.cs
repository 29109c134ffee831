/*
 * In Awake, caches the child sprite renderers on the "Object" sorting layer, inactive ones
 * included. Each frame it sets their order from this object's y. This object's own renderer gets
 * the base order, and the other renderers get the base plus childSortingOrderOffset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// position.y가 적을수록 위에 보여지는 스프라이트의 SortingOrder값을 변경하는 컴포넌트(update)
/// </summary>
public class SortingOrderChild : MonoBehaviour
{
    private SpriteRenderer viewRenderer;
    private SpriteRenderer[] spriteRenderArray;
    public int childSortingOrderOffset;

    void Awake()
    {
        this.viewRenderer = this.GetComponent<SpriteRenderer>();
        // Passing true includes inactive children. The result also contains this object's own
        // renderer if it has one.
        SpriteRenderer[] spriteRendererList = GetComponentsInChildren<SpriteRenderer>(true);
        List<SpriteRenderer> spriteRenderList = new List<SpriteRenderer>();

        int i;

        for (i=0;i<spriteRendererList.Length;i++)
        {
            if (spriteRendererList[i].sortingLayerName == "Object")
            {
                spriteRenderList.Add(spriteRendererList[i]);
            }
        }

        // Renderers added under this object after Awake are not in the cached array and keep their
        // own order.
        this.spriteRenderArray = spriteRenderList.ToArray();
    }

    void Update()
    {
        // Example: y 2.0 with childSortingOrderOffset 5 gives -200 for the own renderer and -195
        // for each child.
        int sortingOrder = (int)(this.transform.position.y * -100f);

        for (int i = 0; i < this.spriteRenderArray.Length; i++)
        {
            // The own renderer gets the base value only if it is itself on the Object layer,
            // because the array holds nothing else.
            if (this.viewRenderer == this.spriteRenderArray[i])
            {
                this.spriteRenderArray[i].sortingOrder = sortingOrder;
            }
            else
            {
                //sortingLayer Object만 적용
                this.spriteRenderArray[i].sortingOrder = sortingOrder + this.childSortingOrderOffset;
            }
        }
    }
}
