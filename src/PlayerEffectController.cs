/*
 * Spawns pooled player effects: a smoke or snow trail placed at a given point, and oil drops whose
 * Oil component is initialised with a position, direction, time and distance. Awake sets the
 * default trail pool size and spacing, and Load may replace them before it names the trail prefab
 * and fills its pool. Init restarts the oil prefab cycle. StartOilExplosion builds a burst by
 * calling StartOil many times and ends with one remain oil from StartRemainOil.
 */
using UnityEngine;

public class PlayerEffectController : ObjectPoolController
{
    public GameObject[] oilObjectArray;
    public GameObject remainOilObject;
    public string trailName
    {
        get;
        set;
    }
    public float trailDistance
    {
        get;
        set;
    }
    private int m_OilCount;
    private int m_MaximumTrailObject;
    /// <summary>
    /// Counts trail spawns since Awake; its parity picks which side the snow trail offset goes to.
    /// </summary>
    private int m_SmokeTrailCount;

    private const int NUMBER_OF_ZERO_OILS = 20;
    private const float MINIMUM_ZERO_OIL_SPEED = 0.1f;
    private const float MAXIMUM_ZERO_OIL_SPEED = 0.8f;
    private const float OIL_TIME = 0.04f;
    private const float MAXIMUM_ZERO_OIL_TIME = 0.18f;
    private const int NUMBER_OF_SINGLE_OILS = 10;
    private const float DEFAULT_ANGLE = 30f;
    private const float MINIMUM_SINGLE_OIL_SPEED = 1f;
    private const float MAXIMUM_SINGLE_OIL_SPEED = 2f;
    private const float MINIMUM_SINGLE_OIL_TIME = 0.04f;
    private const float MAXIMUM_SINGLE_OIL_TIME = 0.08f;

    private const int MAXIMUM_TRAIL_OBJECT = 5;
    private const float TRAIL_DISTANCE = 0.5f;

    #region SnowTrail

    private const int SNOW_TRAIL_OBJECT_COUNT = 38;
    private const float SNOW_TRAIL_DISTANCE = 0.25f;

    #endregion

    protected override void Awake()
    {
        base.Awake();

        // Defaults for any trail other than the snow trail: a pool of 5 objects spaced 0.5 apart.
        m_MaximumTrailObject = MAXIMUM_TRAIL_OBJECT;
        this.trailDistance = TRAIL_DISTANCE;
        m_SmokeTrailCount = 0;
    }

    public GameObject StartSmokeTrail(Vector3 position, Vector3 direction)
    {
        // Nothing is spawned until Load has set a trail name.
        if (string.IsNullOrEmpty(this.trailName))
            return null;

        GameObject trail = GetObject(this.trailName);
        m_SmokeTrailCount++;

        if (this.trailName == "SnowTrail")
        {
            var offsetX = 0f;
            var offsetY = 0f;

            // Offsets flip sign on each call, so successive snow marks alternate sides; vertical
            // travel shifts x and horizontal travel shifts y. Moving straight up (0, 1), call 1
            // gets offsetX -0.05 and call 2 gets +0.05. A zero direction falls through to the last
            // branch.
            if (direction.y >= 1f || direction.y <= -1f)
                offsetX = -0.05f * (m_SmokeTrailCount % 2 != 0 ? 1f : -1f);
            else if (direction.x >= 1f || direction.x <= -1f)
                offsetY = -0.03f * (m_SmokeTrailCount % 2 != 0 ? 1f : -1f);
            else if (direction.x * direction.y > 0f)
            {
                // Same-signed diagonals such as (0.7, 0.7) shift by (-0.05, +0.05) on odd calls,
                // and opposite-signed ones by (-0.05, -0.05).
                offsetX = -0.05f * (m_SmokeTrailCount % 2 != 0 ? 1f : -1f);
                offsetY = 0.05f * (m_SmokeTrailCount % 2 != 0 ? 1f : -1f);
            }
            else
            {
                offsetX = -0.05f * (m_SmokeTrailCount % 2 != 0 ? 1f : -1f);
                offsetY = -0.05f * (m_SmokeTrailCount % 2 != 0 ? 1f : -1f);
            }

            trail.transform.position = position + new Vector3(offsetX, offsetY, 0f);
        }
        else
            trail.transform.position = position;

        return trail;
    }

    public void Load(GameObject trailObject)
    {
        this.trailName = trailObject.name;
        
        // The snow trail needs a larger pool of 38 objects at 0.25 spacing; other names keep
        // whatever m_MaximumTrailObject and trailDistance already hold.
        if (this.trailName == "SnowTrail")
        {
            m_MaximumTrailObject = SNOW_TRAIL_OBJECT_COUNT;
            this.trailDistance = SNOW_TRAIL_DISTANCE;
        }

        Load(trailObject, m_MaximumTrailObject, true);
    }

    public override void Init()
    {
        base.Init();

        m_OilCount = 0;
    }

    public GameObject StartOil(Vector3 position, Vector3 direction, float time, float distance)
    {
        // Cycles through the first three oil prefabs, so oilObjectArray must hold at least three
        // entries; Init resets the count to restart at index 0.
        GameObject oil = GetObject(oilObjectArray[m_OilCount % 3].name);
        m_OilCount++;

        Oil component = oil.transform.GetComponent<Oil>();
        component.Init(position, direction, time, distance);

        return oil;
    }

    public void StartOilExplosion(Vector3 position, Vector3 direction, float speed)
    {
        var defaultAngle = Utils.DirectionToAngle(direction);
        for (var i = 0; i < NUMBER_OF_SINGLE_OILS; i++)
        {
            var angle = 0f;
            // With positive speed the drops spread within 30 degrees either side of the travel
            // direction; otherwise they scatter over the full circle.
            if (speed > 0f)
            {
                angle = defaultAngle + Random.Range(-DEFAULT_ANGLE, DEFAULT_ANGLE);
            }
            else
                angle = Random.Range(0f, 360f);
            var newDirection = (Vector3)Utils.AngleToDirection(angle);
            var newSpeed = Random.Range(MINIMUM_SINGLE_OIL_SPEED, MAXIMUM_SINGLE_OIL_SPEED);
            var time = Random.Range(MINIMUM_SINGLE_OIL_TIME, MAXIMUM_SINGLE_OIL_TIME);
            // The random speed is passed as StartOil's distance argument.
            StartOil(position, newDirection, time, newSpeed);
        }
        // 20 drops at 18 degree steps (0, 18, ..., 342) form an even ring around the point, so
        // each call spawns 10 + 20 + 1 = 31 pooled objects.
        var angleEach = 360f / NUMBER_OF_ZERO_OILS;
        for (var i = 0; i < NUMBER_OF_ZERO_OILS; i++)
        {
            var resultAngle = angleEach * i;
            var newDirection = (Vector3)Utils.AngleToDirection(resultAngle);
            var newSpeed = Random.Range(MINIMUM_ZERO_OIL_SPEED, MAXIMUM_ZERO_OIL_SPEED);
            var newTime = Random.Range(OIL_TIME, MAXIMUM_ZERO_OIL_TIME);
            StartOil(position, newDirection, newTime, newSpeed);
        }

        StartRemainOil(position);
    }

    public GameObject StartRemainOil(Vector3 position)
    {
        GameObject oil = GetObject(remainOilObject.name);
        Oil component = oil.transform.GetComponent<Oil>();
        // Given zero direction, time and distance, unlike the moving drops created through
        // StartOil.
        component.Init(position, Vector3.zero, 0f, 0f);

        return oil;
    }
}
