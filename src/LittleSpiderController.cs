/*
 * Spawns a timed burst of little spiders from a start transform and sends each toward a goal taken
 * from the children of a position group. Init must run before StartMake: it stores the start
 * transform and the stage's attack bounds, which are shrunk by boundReduce. StartMake shuffles the
 * slot order built in Awake, and Update then spawns one spider per interval until spiderCount have
 * been made. Each goal is a child position, jittered by a random offset and clamped to the shrunk
 * bounds. MakeSmallSpiderWeb separately pulls a web from the same pool and scales it.
 */
using UnityEngine;

public class LittleSpiderController : MonoBehaviour
{
    public Transform littleSpiderAttackPositionGroup;
    public ObjectPool objectPool;
    public GameObject littleSpiderObject;
    public GameObject spiderWebObject;
    public Vector3 smallSpiderWebScale = new Vector3(2, 2, 1);
    public int spiderCount = 6;
    public float spiderMakeInterval = 0.3f;
    public float spiderMakeRandomRange = 0.1f;
    public float spiderGoalRandomRange = 2.2f;
    public float boundReduce = 0.5f;
    
    private Transform m_StartPosition;
    private Bounds m_AttackBounds;
    private int[] m_AttackPositionIndex;
    private int m_PositionIndex;
    private bool m_IsGoingMake;
    private float m_MakeTime;
    private int m_MakeCooltime;

    private void OnValidate()
    {
        if (littleSpiderAttackPositionGroup.childCount < spiderCount)
        {
            Debug.LogWarning("littleSpiderAttackPositionGroup Length is Small, Recommand Bigger then spiderCount");
        }

        // Update spawns at most one spider per frame, so an interval under a 30 fps frame would
        // let m_MakeTime fall behind.
        if (spiderMakeInterval <= 0.033f)
        {
            Debug.LogError("Must Be makeInterval > 0.033");
        }
    }

    private void Awake()
    {
        // Sized once from spiderCount in Awake and reshuffled in place by each StartMake.
        m_AttackPositionIndex = new int[spiderCount];
        for (int i = 0; i < spiderCount; ++i)
        {
            m_AttackPositionIndex[i] = i;
        }
    }

    public void Init(Transform startPosition)
    {
        // Bounds is a struct, so shrinking this copy leaves the StageManager's bounds untouched.
        m_AttackBounds = SceneSingleton<StageManager>.Instance.playerAttackBounds;
        // A negative Expand shrinks the total size, so a 10-wide area with boundReduce 0.5 becomes
        // 9.5 wide, 0.25 in from each edge.
        m_AttackBounds.Expand(-boundReduce);
        m_StartPosition = startPosition;
    }

    public void StartMake()
    {
        // Starting at a full interval makes the first spider spawn on the very next Update.
        m_MakeTime = spiderMakeInterval;
        m_IsGoingMake = true;

        Utils.ShuffleArray(m_AttackPositionIndex);
        m_PositionIndex = 0;
        // Counts the spiders still to spawn in this burst.
        m_MakeCooltime = spiderCount;
    }

    public void StopMake()
    {
        m_IsGoingMake = false;
    }

    public void MakeSmallSpiderWeb(Vector3 position)
    {
        // The pool is keyed by the prefab's name.
        var temp = objectPool.GetObjectForType(spiderWebObject.name, position);
        var spiderWeb = temp.GetComponent<HelgaSpiderWeb>();
        
        spiderWeb.MakeAsSmallSpiderWeb(smallSpiderWebScale);
    }

    private void Update()
    {
        if (m_IsGoingMake == false)
        {
            return;
        }

        m_MakeTime += Time.deltaTime;
        if (m_MakeTime >= spiderMakeInterval)
        {
            // Subtracting keeps the overshoot: with an interval of 0.3 and 0.31 accumulated, 0.01
            // carries into the next interval.
            m_MakeTime -= spiderMakeInterval;
            MakeLittleSpider();
        }
    }

    private void MakeLittleSpider()
    {
        // The spawn point is jittered within spiderMakeRandomRange of the start position.
        var randomCircle = Random.insideUnitCircle * spiderMakeRandomRange;
        var temp = objectPool.GetObjectForType(littleSpiderObject.name, m_StartPosition.position + new Vector3(randomCircle.x, randomCircle.y));
        var littleSpider = temp.GetComponent<LittleSpider>();
        littleSpider.Init(this, GetGoalPosition());

        // Pre-decrement: with spiderCount 6, the sixth spawn brings the count to 0 and stops the
        // burst.
        if (--m_MakeCooltime <= 0)
        {
            StopMake();
        }
    }

    private Vector3 GetGoalPosition()
    {
        // The index resets to the first slot when the group has fewer children than spiders.
        if (m_PositionIndex >= littleSpiderAttackPositionGroup.childCount)
        {
            m_PositionIndex = 0;
            Debug.LogWarning("m_PositionIndex Is Out of Index littleSpiderAttackPositionGroup.childCount");
        }

        // Reads the shuffled value in m_AttackPositionIndex for this slot, wrapped to the child
        // count.
        var position = littleSpiderAttackPositionGroup.GetChild(m_AttackPositionIndex[m_PositionIndex] % littleSpiderAttackPositionGroup.childCount).position;
        // The goal is moved up to spiderGoalRandomRange in a random direction and flattened to z
        // 0.
        var randomCircle = (Vector3) Random.insideUnitCircle * spiderGoalRandomRange;
        position.z = 0;
        position.x += randomCircle.x;
        position.y += randomCircle.y;
        // Clamping can pull a jittered goal back inside the bounds: a goal at x 10.3 with max x
        // 9.75 ends at 9.75.
        position.x = Mathf.Clamp(position.x, m_AttackBounds.min.x, m_AttackBounds.max.x);
        position.y = Mathf.Clamp(position.y, m_AttackBounds.min.y, m_AttackBounds.max.y);
        m_PositionIndex++;

        return position;
    }

    /// <summary>
    /// Each sphere shows the jitter radius around a slot, before any clamping.
    /// </summary>
    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        for (int i = 0; i < littleSpiderAttackPositionGroup.childCount; ++i)
            Gizmos.DrawWireSphere(littleSpiderAttackPositionGroup.GetChild(i).position, spiderGoalRandomRange);
    }
}
