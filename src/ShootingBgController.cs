/*
 * Scrolls a looping vertical stack of pooled copies of one background tile by moving this object
 * at the stage's shooting map speed times speedRate. Start stacks maxShowCount tiles upward from a
 * fixed threshold. In Update, whenever the lowest tile drops below that threshold, it is
 * deactivated and a pooled tile is placed above the current top.
 */
using UnityEngine;

/// <summary>
/// 슈팅게임 배경 제어기.
/// </summary>
public class ShootingBgController : MonoBehaviour
{
    public GameObject type1Object;
    public float speedRate = 1f;
    public float offsetY;
    public int maxShowCount = 3;
    ObjectPool objPool;
    float height;           //오브젝트의 높이.

    Transform topObj;       //보여지는 리스트 중 top에 속하는 것과 bottom에 속하는 것.
    Transform bottomObj;

    Vector3 bottomPos;

    const float bottomOffset = -15f;

    void Update()
    {
        transform.Translate(0f, StageManager.Instance.shootingMapSpeed * speedRate * Time.deltaTime, 0f);
        if (bottomObj.position.y < bottomPos.y)
        {
            bottomObj.gameObject.SetActive(false);
            bottomObj.position = topObj.position + Vector3.up * height;

            // Children are ordered top first and bottom last (see SetAsFirstSibling), so the last
            // active child is the new lowest tile.
            for (int i = objPool.transform.childCount - 1; i >= 0; i--)
            {
                if (objPool.transform.GetChild(i).gameObject.activeSelf == true)
                {
                    bottomObj = objPool.transform.GetChild(i);
                    break;
                }
            }
            AddObjectToTop();
        }
    }
    private void Awake()
    {
        objPool = GetComponentInChildren<ObjectPool>();
    }
    private void Start()
    {
        objPool.AddEntry(type1Object, maxShowCount, true);
        var spriteRenderer = objPool.transform.GetChild(0).GetComponent<SpriteRenderer>();
        if(spriteRenderer == null)
        {
            spriteRenderer = objPool.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
        }
        var spriteHalfHeight = spriteRenderer.sprite.bounds.extents.y;
        // Tiles are spaced two half-heights apart, exactly one full sprite height.
        height = spriteHalfHeight * 2f;
        // Captured once in world space, so the threshold stays put while the tiles move with this
        // object; at y 0 with offsetY 0 it sits at y −15.
        bottomPos = transform.position + Vector3.up * (bottomOffset + this.offsetY);
        for (int i = 0; i < this.maxShowCount; i++)
        {
            AddObjectToTop();
        }
    }
    /// <summary>
    /// 풀에서 오브젝트를 가져와 리스트 상단에 붙이는 함수.
    /// </summary>
    void AddObjectToTop()
    {
        GameObject statusObj = objPool.GetObjectForType(type1Object.name);
        // Only the first call has no top tile; it anchors the stack at the threshold.
        if (topObj == null)
        {
            bottomObj = statusObj.transform;
            statusObj.transform.position = bottomPos;
        }
        else
        {
            statusObj.transform.position = topObj.position + Vector3.up * height;
        }
        topObj = statusObj.transform;
        topObj.SetAsFirstSibling();
    }
}
