using UnityEngine;

/// <summary>
/// 엘리베이터 게임 배경의 별의 패턴을 조절하는 컴포넌트.
/// </summary>
public class ElevatorBgController : MonoBehaviour
{
    public GameObject type1Object; ///< 별 종류 1 오브젝트
    public GameObject type2Object; ///< 별 종류 2 오브젝트
    /// <summary>
    /// Indexed by patternIndex; must be non-empty, since it is the fallback whenever the boss array
    /// is empty.
    /// </summary>
    public bool[] patternArray; ///< 패턴 true는 type2, false는 type1
    public bool[] bossAppearPatternArray; ///< 보스 등장시 패턴 true는 type2, false는 type1
    public float speed = 10f; ///< 배경 전체의 속도
    public int maxShowCount = 14; ///< 보여질 최대 개수
    ObjectPool objPool;

    float height;

    Transform topObj;       //보여지는 리스트 중 top에 속하는 것과 bottom에 속하는 것.
    Transform bottomObj;

    Vector3 bottomPos;

    int patternIndex = 0;

    bool isBossAppear = false;

    const float gameHeight = 20f;

    private void Awake()
    {
        objPool = GetComponentInChildren<ObjectPool>();
    }

    private void Start()
    {
        objPool.AddEntry(type1Object, maxShowCount, true);
        objPool.AddEntry(type2Object, maxShowCount, true);
        // Assumes the pool's first child is a spawned star, with the SpriteRenderer on it or on
        // its first child.
        var spriteRenderer = objPool.transform.GetChild(0).GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            spriteRenderer = objPool.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
        }
        var spriteHalfHeight = spriteRenderer.sprite.bounds.extents.y;
        // Stars are spaced three half-heights apart, so a sprite 2 units tall gives a spacing of 3
        // units and a one-unit overlap-free gap.
        height = spriteHalfHeight * 3f;
        // Stars recycle once they rise above this point, 20 units above the start, which is also
        // where the first star is placed.
        bottomPos = transform.position + Vector3.up * gameHeight;
        Init();
        for (int i = 0; i < maxShowCount; i++)
        {
            AddObjectToBottom();
        }
    }

    void Update()
    {
        transform.Translate(0f, speed * Time.deltaTime, 0f);
        // The whole object moves up, so the top star is the first to pass the recycle line.
        if (topObj.position.y > bottomPos.y)
        {
            topObj.gameObject.SetActive(false);
            // Moved below the last star before being returned to the pool, so the pool hands it
            // back already in place.
            topObj.position = bottomObj.position + Vector3.down * height;

            // Sibling order tracks the column order because new stars are moved to last; the first
            // active child is therefore the new top.
            for (int i = 0; i < objPool.transform.childCount; i++)
            {
                if (objPool.transform.GetChild(i).gameObject.activeSelf)
                {
                    topObj = objPool.transform.GetChild(i);
                    break;
                }
            }
            AddObjectToBottom();
        }
    }

    /// <summary>
    /// 현재 패턴이 type2이면 true 아니면 false를 반환한는 함수.
    /// </summary>
    /// <returns>현재 패턴이 type2이면 true 아니면 false를 반환</returns>
    bool GetPattern()
    {
        // An empty boss array means the normal pattern is kept during a boss.
        if(isBossAppear && bossAppearPatternArray.Length > 0)
        {
            return bossAppearPatternArray[patternIndex];
        }
        return patternArray[patternIndex];
    }
    /// <summary>
    /// 패턴에 따른 패턴의 길이를 반환하는 함수.
    /// </summary>
    /// <returns>패턴의 길이</returns>
    int GetPatternLength()
    {
        if(isBossAppear && bossAppearPatternArray.Length > 0)
        {
            return bossAppearPatternArray.Length;
        }
        return patternArray.Length;
    }

    /// <summary>
    /// 패턴에 맞는 오브젝트를 풀에서 가져와 리스트 하단에 붙이는 함수.
    /// </summary>
    void AddObjectToBottom()
    {
        string typeName = GetPattern() ? type2Object.name : type1Object.name;
        GameObject statusObj = objPool.GetObjectForType(typeName);
        // Advanced before the length check so the index wraps, e.g. a 4-entry pattern reads
        // 0,1,2,3,0.
        patternIndex++;
        if (patternIndex >= GetPatternLength())
        {
            patternIndex = 0;
        }
        // Only the first star has no predecessor; it becomes top and starts at the recycle line.
        if (bottomObj == null)
        {
            topObj = statusObj.transform;
            statusObj.transform.position = transform.position + Vector3.up * gameHeight;
        }
        else
        {
            statusObj.transform.position = bottomObj.position + Vector3.down * height;
        }
        bottomObj = statusObj.transform;
        bottomObj.SetAsLastSibling();
    }

    /// <summary>
    /// 보스 등장 여부에 따라 사용할 패턴을 설정하는 함수.
    /// </summary>
    /// <param name="isBossAppear">보스 등장 여부</param>
    public void SetPattern(bool isBossAppear)
    {
        this.isBossAppear = isBossAppear;
        // Restarts from the first entry, since the old index may exceed the new array's length.
        patternIndex = 0;
    }

    /// <summary>
    /// 초기화 함수.
    /// </summary>
    public void Init()
    {
        isBossAppear = false;
        patternIndex = 0;
    }
}
