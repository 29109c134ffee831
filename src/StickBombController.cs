/*
 * Throws a volley of stick bombs taken from an object pool toward a target, spreading where they
 * land. SetValues sets the volley size and spread distance. StartStickBombs computes the launch
 * point, aim angle and target distance once, then launches count bombs, each at once or after a
 * random delay below 0.3 s. Each launch reads and advances a shared sequence index, so later bombs
 * land farther from the target distance and over a wider angle.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class StickBombController : ObjectPoolController
{
    public GameObject stickBombObject;

    private System.Action<StickBomb> startDieCallback;
    private float targetDistance;
    private int count;
    public float distanceToHeightSpeedRate = 0.8f;
    public bool useFireDelay = true;

    private float stickBombDirectionAngle;
    private float stickBombAppearingPositionDistance;
    private Vector3 stickBombAppearingPosition;
    private float stickBombAppearingPositionHeight;
    /// <summary>
    /// Kept as a float so the division by count at launch is not integer division.
    /// </summary>
    private float bombSequenceIndex;
    private const float MAX_DISTANCE_RANGE = 200;
    private const float ANGULAR_SPEED = 1500;
    private const float BOMB_HIT_POSITION_DISTANCE_RANDOM_TIME = 0.3f;

    public void SetBombStartDieCallback(System.Action<StickBomb> startDieCallback)
    {
        this.startDieCallback = startDieCallback;
    }

    public void SetValues(int count, float distanceRange)
    {
        this.count = count;
        this.targetDistance = distanceRange;
    }

    public void StartStickBombs(Vector3 throwerPosition, Vector3 startLocalPosition, Vector3 targetPosition)
    {
        // The start offset's x shifts the launch point sideways, while its y becomes the bomb's
        // starting height, not a ground offset.
        stickBombAppearingPosition = new Vector3(throwerPosition.x + startLocalPosition.x, throwerPosition.y);
        stickBombAppearingPositionHeight = startLocalPosition.y;
        stickBombAppearingPositionDistance = (targetPosition - stickBombAppearingPosition).magnitude; // 생성 위치부터 타겟위치까지의 거리

        Vector3 directionToTarget = (targetPosition - stickBombAppearingPosition).normalized;
        stickBombDirectionAngle = Utils.DirectionToAngle(directionToTarget);

        bombSequenceIndex = 0;
        for (int i = 0; i < count; i++)
        {
            if (useFireDelay)
            {
                Invoke("StartStickBomb", Random.Range(0, BOMB_HIT_POSITION_DISTANCE_RANDOM_TIME));
            }
            else
            {
                StartStickBomb();
            }
        }

    }

    private void StartStickBomb()
    {

        // With count 4 and targetDistance 2, successive bombs get steps of 0, 0.5, 1 and 1.5.
        float stepDistance = targetDistance * (bombSequenceIndex / count); // 폭탄이 생성된 순서에 따라 목표 위치에서 떨어진 거리
        // A coin flip puts the bomb nearer or farther than the target, e.g. distance 5 with step 1
        // gives 4 or 6.
        float hitDistance = stickBombAppearingPositionDistance + stepDistance * (Random.value > 0.5f ? 1 : -1);

        // Catches landings closer than 0.3 units, including negative distances when the step
        // exceeds the target distance; those use the target distance plus or minus 1, floored at
        // 0.3.
        if (hitDistance < BOMB_HIT_POSITION_DISTANCE_RANDOM_TIME)
        {
            hitDistance = Mathf.Max(BOMB_HIT_POSITION_DISTANCE_RANDOM_TIME, stickBombAppearingPositionDistance + Random.Range(-1f, 1f)); // 비정상적으로 가까운 경우 랜덤값으로 타겟 위치에서 조금 멀리
        }

        // Wider steps widen the aim: step 1 at hit distance 4 gives atan(0.25), about 14 degrees,
        // doubled to about 28 degrees either side. The first bomb has step 0 and flies straight at
        // the target.
        float randomAngleRange = Mathf.Atan2(stepDistance, hitDistance) * 2 * Mathf.Rad2Deg;
        float directionRandomAngle = Random.Range(stickBombDirectionAngle - randomAngleRange, stickBombDirectionAngle + randomAngleRange);
        Vector3 direction = Utils.AngleToDirection(directionRandomAngle);

        // These two constants serve only as bounds: the spin passed to Init is a random 200 to
        // 1500 degrees per second.
        float speed = Random.Range(MAX_DISTANCE_RANGE, ANGULAR_SPEED);
        GameObject obj = GetObject(stickBombObject.name);
        StickBomb bomb = obj.GetComponent<StickBomb>();
        // Launch speed is hitDistance times the bomb's drag, so it slides to rest near
        // hitDistance; the upward speed also scales with that distance.
        bomb.Init(
            stickBombAppearingPosition,
            direction,
            hitDistance * StickBomb.k_LinearDrag,
            stickBombAppearingPositionHeight,
            hitDistance * distanceToHeightSpeedRate, // hit position distance decides height power
            speed
        );
        bomb.SetStartDieCallback(this.startDieCallback);
        bombSequenceIndex++;
    }

    public int GetStickBombMaxCount()
    {
        return GetObjectCount(stickBombObject.name);
    }

    public override void Init()
    {
        base.Init();

    }
}
