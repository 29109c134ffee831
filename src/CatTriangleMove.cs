/*
 * Drives one cat triangle enemy that walks between the points of its PointMove, waits stayTime at
 * each, then fires a single random-range bullet burst through the parent CatSpawner and turns to
 * face the next point. Init resets the per-spawn state and runs after the spawner activates the
 * object. StartDie notifies the spawner so it can move to the next stage, and touching the player
 * while alive hits the player.
 */
using UnityEngine;

public class CatTriangleMove : EnemyObject
{
    public enum Direction
    {
        Left,
        Right
    }
    
    public PointMove pointMove;
    public float stayTime = 1f;
    public float bulletAngle = -60;
    public float bulletRange = 30;
    public float bulletSpeed = 5;
    public int bulletCount = 10;
    public float bulletRandomSpeedRange = 2f;

    private int m_ContinousHitCount = 0;
    private float m_StayTimer = 0f;
    private bool m_IsArrived = false;
    private Direction m_Direction = Direction.Left;
    private CatSpawner m_CatSpawner = null;

    public override void Init()
    {
        base.Init();

        // Looked up only once, since pooled instances are re-initialised many times.
        if (m_CatSpawner == null)
            m_CatSpawner = GetComponentInParent<CatSpawner>();

        m_ContinousHitCount = 0;

        m_StayTimer = 0f;

        m_IsArrived = false;

        m_Direction = Direction.Left;

        pointMove.Init(0, null);

        // Resetting the rotation keeps the body in step with m_Direction being reset to Left, so
        // the 180-degree turns in FlipHorizontally stay matched to the stored direction.
        bodyTransform.rotation = Quaternion.identity;

        SetDirection();

        SetState(State.Move, false);
    }

    protected override void StartDie()
    {
        base.StartDie();

        SceneSingleton<ExplosionManager>.Instance.StartHitExplosion(transform.position);
        SceneSingleton<CameraManager>.Instance.Shake(0.4f, 0.3f, 0.017f, true);
        // Lets the spawner check whether both triangles are down and start the line stage.
        m_CatSpawner.OnDieCatTriangle();
        OnDeactive();
    }

    protected override void SetContinousHitColor()
    {
        m_ContinousHitCount++;

        // Only every third consecutive hit flashes: hits 3, 6 and 9 call the base, while hits 1,
        // 2, 4 and 5 do not.
        if (m_ContinousHitCount % 3 == 0)
            base.SetContinousHitColor();
    }

    private void StartProjectiles()
    {
        // Fires from this enemy's own transform, using the bullet settings exposed in the
        // inspector.
        m_CatSpawner.StartRandomRangeProjectiles(transform, bulletAngle, bulletRange, bulletSpeed, bulletCount, 0f, 1, bulletRandomSpeedRange);
    }

    private void SetDirection()
    {
        if (transform.position.x < pointMove.targetPos.x)
            FlipHorizontally(Direction.Right);
        else if (transform.position.x > pointMove.targetPos.x)
            FlipHorizontally(Direction.Left);
    }

    private void FlipHorizontally(Direction direction)
    {
        // 같은 방향이면 패스
        if (direction == m_Direction) return;

        m_Direction = direction;
        bodyTransform.Rotate(Vector3.up * 180);
    }

    protected override void Update()
    {
        base.Update();

        if (m_IsArrived)
        {
            m_StayTimer += Time.deltaTime;
            if (m_StayTimer >= stayTime)
            {
                m_IsArrived = false;
                StartProjectiles();
                SetDirection();
            }
        }
        else
        {
            if (Utils.IsArrived(pointMove.targetPos, transform.position, 0.01f))
            {
                m_IsArrived = true;
                m_StayTimer = 0f;
                // Advancing the target here means the SetDirection call after the wait faces the
                // next point, not the one just reached.
                pointMove.GoNextTargetPos();
            }
            else
            {
                // Moves at most m_Speed units per second, so it never overshoots the target point.
                transform.position = Vector3.MoveTowards(transform.position, pointMove.targetPos, m_Speed * Time.deltaTime);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !IsDead())
        {
            m_Player.OnHit(new HitInfo(1000, transform.position, Vector3.zero, 10));
        }
    }
}
