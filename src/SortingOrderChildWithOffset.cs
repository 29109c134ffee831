/*
 * In Awake, records the authored sortingOrder of each Object-layer child renderer. Every
 * LateUpdate then sets each renderer to the y-based base order plus its recorded value, so the
 * group keeps its inner order while sorting by position. The offset pivot is drawn as a gizmo.
 */
using System;
using UnityEngine;

/// <summary>
/// position.y가 적을수록 위에 보여지는 스프라이트의 SortingOrder값을 변경하는 컴포넌트
/// </summary>
public class SortingOrderChildWithOffset : MonoBehaviour
{
    private SpriteRenderer[] spriteRenderArray;
    private int[] spriteOrderArray;
    public float positionOffsetY;

    /// <summary>
    /// LateUpdate runs after every Update of the frame, so the order reflects where the object
    /// ended up this frame.
    /// </summary>
    void LateUpdate()
    {
        //sortingLayer Object만 적용
        int sortingOrder = (int)((this.transform.position.y + positionOffsetY) * -100f);

        for (int i = 0; i < this.spriteRenderArray.Length; i++)
        {
            // The authored values are stored apart from the renderers, so the result does not
            // build up frame after frame. For example, an authored 2 at y 0.5 is -48 on every
            // frame.
            this.spriteRenderArray[i].sortingOrder = sortingOrder + this.spriteOrderArray[i];
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Vector3 pos = transform.position;
        pos.y += positionOffsetY;
        Gizmos.DrawSphere(pos, 0.13f);
    }

    void Awake()
    {
        SpriteRenderer[] spriteRenderList = GetComponentsInChildren<SpriteRenderer>(true);
        // Both arrays are sized for every child renderer, filled side by side, then shrunk to the
        // count on the Object layer, so index i refers to the same renderer in both.
        this.spriteRenderArray = new SpriteRenderer[spriteRenderList.Length];
        this.spriteOrderArray = new int[spriteRenderList.Length];

        int i;
        int spriteCount = 0;

        for (i = 0; i < spriteRenderList.Length; i++)
        {
            if (spriteRenderList[i].sortingLayerName == "Object")
            {
                spriteRenderArray[spriteCount] = spriteRenderList[i];
                spriteOrderArray[spriteCount] = spriteRenderList[i].sortingOrder;
                spriteCount++;
            }
        }

        Array.Resize(ref spriteRenderArray, spriteCount);
        Array.Resize(ref spriteOrderArray, spriteCount);
    }
}
