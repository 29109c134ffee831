/*
 * Spawns explosion and debris effects from an ObjectPool found among this object's children. Each
 * Start method takes an object of a named pool type, usually at a given position, then fetches its
 * effect component and passes it damage, bomb, weapon or display data before returning it. Load
 * registers prefabs with the pool, and the names used here must match registered entries. Init and
 * Reset clear the active effects and restart fragment cycling. Awake must run before any other
 * call, since every method goes through the pool.
 */
using UnityEngine;

public class ExplosionManager : SceneSingleton<ExplosionManager>
{
    private ObjectPool objectPool;

    // Explosion Effect Section
    public GameObject[] enemyFragmentArray;

    /// <summary>
    /// Counts fragments spawned so far; it picks the prefab from enemyFragmentArray in turn.
    /// </summary>
    protected int fragmentIndex;


    ShootingMapMoving shootingMapMoving;

    void Awake()
    {
        objectPool = GetComponentInChildren<ObjectPool>();
    }

    public virtual void Init()
    {
        // Stops pending invokes and coroutines on this component before clearing the pool.
        CancelInvoke();
        StopAllCoroutines();

        Reset();
    }

    public virtual void Reset()
    {
        Utils.DeactiveChildrens(objectPool.transform);
        // Fragment cycling restarts from the first prefab.
        fragmentIndex = 0;
    }

    public GameObject StartMovingExplosion(Vector3 position, float angle, float speed, float lifeTime, int damage, int bombId, string weaponId)
    {
        GameObject obj = objectPool.GetObjectForType("MovingExplosion", position);

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        MovingExplosion movingExplosion = obj.GetComponent<MovingExplosion>();
        movingExplosion.Init(angle, speed, lifeTime, damage, bombId, weaponId);

        return obj;
    }

    public GameObject StartStickBombExplosion(Vector3 position)
    {
        // No position goes to the pool here; StickBombExplosion.Init receives it instead.
        GameObject obj = objectPool.GetObjectForType("StickBombExplosion");

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        StickBombExplosion bombExplosion = obj.GetComponent<StickBombExplosion>();
        bombExplosion.Init(position);

        return obj;
    }

    public GameObject StartSmallCircleExplosion(Vector3 position, int damage, int bombId, string weaponId, float scale = 1f)
    {
        GameObject obj = objectPool.GetObjectForType("CircleExplosion_Small", position);

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        CircleExplosion circleExplosion = obj.GetComponent<CircleExplosion>();
        circleExplosion.Init(damage, bombId, weaponId, scale);
        
        return obj;
    }

    public GameObject StartCircleExplosion(Vector3 position, int damage, int bombId, string weaponId, float scale = 1f)
    {
        GameObject obj = objectPool.GetObjectForType("CircleExplosion", position);

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        CircleExplosion circleExplosion = obj.GetComponent<CircleExplosion>();
        circleExplosion.Init(damage, bombId, weaponId, scale);

        return obj;
    }

    public GameObject StartBigCircleExplosion(Vector3 position, int damage, int bombId, string weaponId)
    {
        GameObject obj = objectPool.GetObjectForType("BigCircleExplosion", position);

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        BigCircleExplosion bigcircleExplosion = obj.GetComponent<BigCircleExplosion>();
        bigcircleExplosion.Init(damage, bombId, weaponId);

        return obj;
    }

    public GameObject StartSubExplosion(Vector3 position)
    {
        // About a 20% chance of the large variant, otherwise the small one.
        string objectName = Random.value < 0.2f ? "SubLargeExplosion" : "SubSmallExplosion";
        GameObject obj = objectPool.GetObjectForType(objectName, position);

        return obj;
    }

    public GameObject StartExplosion(string explosionObjectName, Vector3 position)
    {
        GameObject obj = objectPool.GetObjectForType(explosionObjectName, position);
        return obj;
    }

    public GameObject StartTrailExplosion(Vector3 position, float scale = 1f, int sortingOrder = 0)
    {
        GameObject obj = objectPool.GetObjectForType("TrailExplosion", position);

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        TrailExplosion trailExplosion = obj.GetComponent<TrailExplosion>();
        trailExplosion.Init(scale, sortingOrder);

        return obj;
    }

    public GameObject StartHitExplosion(Vector3 position)
    {
        GameObject obj = objectPool.GetObjectForType("HitExplosion", position);

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        HitExplosion hitExplosion = obj.GetComponent<HitExplosion>();
        // Always scale 1 and sorting order 0, unlike the trail version which takes both.
        hitExplosion.Init(1f, 0);

        return obj;
    }

    void StartFragment(Vector3 position, Vector3 direction, float height, float speed = 4f, float heightSpeed = 1f)
    {
        // The prefab's name is the pool key. E.g. with 3 prefabs and fragmentIndex 4, entry 1 is
        // used. An empty array makes the integer modulo throw DivideByZeroException.
        string name = enemyFragmentArray[fragmentIndex % enemyFragmentArray.Length].name;
        fragmentIndex++;

        // Position goes to DropObject.Init rather than to the pool call.
        GameObject obj = objectPool.GetObjectForType(name);

        // 구조 바꿀려면 바꾸자... 명시적으로 하려면 이것밖에 없는듯
        DropObject fragment = obj.GetComponent<DropObject>();
        fragment.Init(position, direction, speed, height, heightSpeed);
    }

    // 사망하면 파편
    public void StartFragments(Vector3 position)
    {
        float angle = 0f;
        // The integer Random.Range excludes its upper bound, so 15 to 17 fragments spawn in random
        // directions.
        for (int i = Random.Range(15, 18), k = 0; k < i; k++)
        {
            angle = Random.Range(0f, 360f);
            Vector3 direction = (Vector3)Utils.AngleToDirection(angle);

            float speed = Random.Range(5f, 6f);
            // Height speed is 40–60% of the ground speed, e.g. speed 5 gives 2 to 3, starting from
            // height 0.
            StartFragment(position, direction, 0f, speed, speed * Random.Range(0.4f, 0.6f));
        }
    }

    public void Load(GameObject gameObject, int count, bool willGrow = true)
    {
        // willGrow is passed to the pool for this entry together with the initial count.
        objectPool.AddEntry(gameObject, count, willGrow);
    }
}
