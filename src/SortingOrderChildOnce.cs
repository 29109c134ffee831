/*
 * Applies the same child ordering as the per-frame version, but only in Awake and again whenever
 * Reset is called. It runs in edit mode, so the orders are set outside play as well.
 */
using UnityEngine;
using System;

/// <summary>
/// position.y가 적을수록 위에 보여지는 스프라이트의 SortingOrder값을 변경하는 컴포넌트(한번)
/// </summary>
[ExecuteInEditMode()]
public class SortingOrderChildOnce : MonoBehaviour
{
    private SpriteRenderer viewRenderer;
    public int childSortingOrderOffset;

    void Awake()
    {
        this.viewRenderer = this.GetComponent<SpriteRenderer>();
        SpriteRenderer[] spriteRendererList = GetComponentsInChildren<SpriteRenderer>(true);
        // The base order is taken from the y at the moment of the call, so later movement changes
        // nothing until Reset runs again.
        int sortingOrder = (int)(this.transform.position.y * -100f);

        for (int i = 0; i < spriteRendererList.Length; i++)
        {
            if (spriteRendererList[i].sortingLayerName == "Object")
            {
                if (this.viewRenderer == spriteRendererList[i])
                {
                    spriteRendererList[i].sortingOrder = sortingOrder;
                }
                else
                {
                    //sortingLayer Object만 적용
                    spriteRendererList[i].sortingOrder = sortingOrder + this.childSortingOrderOffset;
                }
            }
        }
    }

    /// <summary>
    /// Reset is also the Unity message sent in the editor when the component is reset. Here it
    /// recomputes the orders by calling Awake.
    /// </summary>
    public void Reset()
    {
        Awake();
    }
}
