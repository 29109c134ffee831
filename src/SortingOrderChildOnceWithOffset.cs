/*
 * Once, in Awake, adds a y-based order to the existing sortingOrder of each Object-layer child
 * renderer, so the authored relative order is kept. The offset pivot is drawn as a gizmo.
 */
using UnityEngine;

public class SortingOrderChildOnceWithOffset : MonoBehaviour
{
    public float positionOffsetY;

    void Awake()
    {
        SpriteRenderer[] spriteRendererArray = GetComponentsInChildren<SpriteRenderer>(true);

        int sortingOrder = (int)((this.transform.position.y + this.positionOffsetY) * -100f);

        for (int i = 0; i < spriteRendererArray.Length; i++)
        {
            if (spriteRendererArray[i].sortingLayerName == "Object")
            {
                // The authored order acts as a relative offset: a child authored at 3, with y plus
                // offset equal to 1, ends at -97.
                spriteRendererArray[i].sortingOrder = spriteRendererArray[i].sortingOrder + sortingOrder;
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Vector3 pos = transform.position;
        pos.y += positionOffsetY;
        Gizmos.DrawSphere(pos, 0.13f);
    }
}
