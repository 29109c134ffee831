using UnityEngine;

public class FallingSpawner : ObjectPoolController
{
    /// <summary>
    /// Parallel to fallingGroundObjectArray: one random index picks the falling prefab here and the
    /// ground prefab at the same index there, so both arrays need the same length.
    /// </summary>
    public GameObject[] fallingObjectArray;
    public GameObject[] fallingGroundObjectArray;
    public AudioClip[] fireStartClipArray;

    /// <summary>
    /// Passed to StartFalling as the height the projectile starts its fall from.
    /// </summary>
    public float fallingHeight = 7f;
    /// <summary>
    /// MakeBoundLimit shrinks the stage bounds' size by this amount, so 0.3 takes 0.15 off each
    /// side.
    /// </summary>
    public float boundReduce = 0.3f;
    public Vector3 boundOffSet = Vector3.zero;

    float minInterval;
    float maxInterval;
    float currentInterval;
    float radius;
    float speed;
    /// <summary>
    /// Seconds accumulated since the last shot, compared against currentInterval each frame while
    /// firing.
    /// </summary>
    float fireTimer;
    bool isFiring;
    Bounds boundLimit;
    Transform target;

    #region Field Methods

    /// <summary>
    /// When resetTime is omitted the Optional attribute supplies false, so calling this on a
    /// spawner that is already firing leaves its timer running.
    /// </summary>
    public void StartFireWithOffset( [System.Runtime.InteropServices.Optional]bool resetTime )
    {
        if( isFiring == true && resetTime == false ) return;

        isFiring = true;
        fireTimer = 0f;
    }

    public void InitTarget( Transform targetTransform )
    {
        // The parameterless Init runs first, then the bounds are built; firing stays off until
        // StartFire, and target must be set before then because Update reads target.position.
        Init();
        MakeBoundLimit();

        target = targetTransform;
        isFiring = false;
    }

    public void Init( Transform targetTransform )
    {
        Init();
        MakeBoundLimit();
        
        target = targetTransform;
        isFiring = false;
    }

    [ContextMenu( "Reset Boundary" )]
    void MakeBoundLimit()
    {
        boundLimit = SceneSingleton<StageManager>.Instance.playerAttackBounds;
        // A negative expansion shrinks the box: a stage 10 units wide becomes 9.7 wide before the
        // offset moves its center.
        boundLimit.Expand( -boundReduce );
        boundLimit.center += boundOffSet;
    }

    public void StartFire( bool resetTime = true )
    {
        // With resetTime true, the default here, the timer restarts at zero even while already
        // firing.
        if( isFiring == true && resetTime == false ) return;

        isFiring = true;
        fireTimer = 0f;
    }

    public void SetValues( float minFireInterval, float maxFireInterval, float targetRadius, float fallingSpeed )
    {
        minInterval = minFireInterval;
        maxInterval = maxFireInterval;
        radius = targetRadius;
        speed = fallingSpeed;

        // Draws the first interval from the new range so the next shot waits for it.
        MakeRandomFireInterval();
    }

    public void SetValues( float targetRadius, float fallingSpeed )
    {
        // Leaves the interval and the timer untouched.
        radius = targetRadius;
        speed = fallingSpeed;
    }

    public void SetValues( float fireInterval, float targetRadius, float fallingSpeed )
    {
        minInterval = fireInterval;
        maxInterval = fireInterval;
        // Min and max are set equal, so later redraws after each shot keep returning this same
        // interval.
        currentInterval = fireInterval;
        radius = targetRadius;
        speed = fallingSpeed;
    }

    public void OnValidate()
    {
        // Unity calls OnValidate in the editor when inspector values change; these checks only log
        // and do not alter the arrays.
        if( fallingObjectArray.Length == 0
            || fallingGroundObjectArray.Length == 0 )
        {
            Debug.LogError( "fallingObjectArray Or fallingGroundObjectArray is Null!" );
        }

        if( fallingObjectArray.Length !=
            fallingGroundObjectArray.Length )
        {
            Debug.LogError( "Must Be Same fallingObjectArray Count And fallingGroundObjectArray Count" );
        }
    }

    public void StopFire()
    {
        isFiring = false;
    }

    public FallingProjectile FireAtDepth( Vector3 targetPos )
    {
        // insideUnitCircle yields an x/y offset of length at most 1, cast to Vector3 with z 0, so
        // the scatter lies in the x/y plane within radius of the target.
        Vector3 shootPos = targetPos + (Vector3)Random.insideUnitCircle * radius;

        // Zero-size bounds, as before MakeBoundLimit runs, skip clamping; otherwise x and y are
        // clamped and z is forced to 0. Example: target x 5 plus offset 0.8 with bounds max x 5.5
        // gives 5.5.
        if( boundLimit.size.x > 0 || boundLimit.size.y > 0 )
            shootPos = new Vector3( Mathf.Clamp( shootPos.x, boundLimit.min.x, boundLimit.max.x ), Mathf.Clamp( shootPos.y, boundLimit.min.y, boundLimit.max.y ), 0f );

        int index = Random.Range( 0, fallingObjectArray.Length );

        var falling = GetObject( fallingObjectArray[ index ].name ).GetComponent<FallingProjectile>();
        falling.StartFalling( shootPos, fallingHeight, speed, GetObject( fallingGroundObjectArray[ index ].name ) );

        // Each shot draws the next wait, so random intervals vary from shot to shot.
        MakeRandomFireInterval();

        // Sound is optional; an empty clip array skips it.
        if( fireStartClipArray.Length > 0 )
            SoundManager.Instance.PlayEffect( fireStartClipArray[ Random.Range( 0, fireStartClipArray.Length ) ] );

        return falling;
    }

    public FallingProjectile Fire( Vector3 targetPos )
    {
        Vector3 shootPos = targetPos + (Vector3)Random.insideUnitCircle * radius;

        if( boundLimit.size.x > 0
            || boundLimit.size.y > 0 )
            shootPos = new Vector3( Mathf.Clamp( shootPos.x, boundLimit.min.x, boundLimit.max.x ), Mathf.Clamp( shootPos.y, boundLimit.min.y, boundLimit.max.y ), 0f );

        int index = Random.Range( 0, fallingObjectArray.Length );

        var falling = GetObject( fallingObjectArray[ index ].name ).GetComponent<FallingProjectile>();
        falling.StartFalling( shootPos, fallingHeight, speed, GetObject( fallingGroundObjectArray[ index ].name ) );

        MakeRandomFireInterval();

        if( fireStartClipArray.Length > 0 )
            SoundManager.Instance.PlayEffect( fireStartClipArray[ Random.Range( 0, fireStartClipArray.Length ) ] );

        return falling;
    }

    void OnDrawGizmosSelected()
    {
        if( boundLimit.size.x > 0
            || boundLimit.size.y > 0 )
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube( boundLimit.center, boundLimit.size );
        }
    }

    public void ValidateArrays()
    {
        if( fallingObjectArray.Length == 0
            || fallingGroundObjectArray.Length == 0 )
        {
            Debug.LogError( "fallingObjectArray Or fallingGroundObjectArray is Null!" );
        }

        if( fallingObjectArray.Length !=
            fallingGroundObjectArray.Length )
        {
            Debug.LogError( "Must Be Same fallingObjectArray Count And fallingGroundObjectArray Count" );
        }
    }

    void MakeRandomFireInterval()
    {
        // With equal bounds, as set by the three-argument SetValues, this always yields that fixed
        // interval.
        currentInterval = Random.Range( maxInterval, minInterval );
    }

    public void SetFixedValues(float fireInterval, float targetRadius, float fallingSpeed)
    {
        minInterval = fireInterval;
        maxInterval = fireInterval;
        currentInterval = fireInterval;
        radius = targetRadius;
        speed = fallingSpeed;
    }

    void Update()
    {
        if( isFiring == false ) return;

        fireTimer += Time.deltaTime;

        if( fireTimer >= currentInterval )
        {
            // Subtracting instead of zeroing carries the overshoot: interval 2 and timer 2.1
            // leaves 0.1 toward the next shot. At most one shot fires per frame however far the
            // timer runs past.
            fireTimer -= currentInterval;
            Fire( target.position );
        }
    }

    public void SetTargetValues(float targetRadius, float fallingSpeed)
    {
        radius = targetRadius;
        speed = fallingSpeed;
        
    }

    void RandomizeFireInterval()
    {
        // Sets the interval the same way MakeRandomFireInterval does.
        currentInterval = Random.Range( maxInterval, minInterval );
    }
    public void SetIntervalRange( float minFireInterval, float maxFireInterval, float targetRadius, float fallingSpeed )
    {
        minInterval = minFireInterval;
        maxInterval = maxFireInterval;
        radius = targetRadius;
        speed = fallingSpeed;

        // Like the four-argument SetValues, the range takes effect at once by drawing a new
        // interval.
        MakeRandomFireInterval();
    }

    void UpdateFire()
    {
        if( isFiring == false ) return;

        fireTimer += Time.deltaTime;

        if( fireTimer >= currentInterval )
        {
            fireTimer -= currentInterval;
            // Same timer step as Update, including the carried remainder.
            Fire( target.position );
        }
    }

    public void HaltFire()
    {
        isFiring = false;
    }
    void ResetBoundary()
    {
        // Rebuilds the same shrunken, offset bounds as MakeBoundLimit.
        boundLimit = SceneSingleton<StageManager>.Instance.playerAttackBounds;
        boundLimit.Expand( -boundReduce );
        boundLimit.center += boundOffSet;
    }

    void DrawBoundsGizmo()
    {
        if( boundLimit.size.x > 564
            || boundLimit.size.y > -547 )
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube( boundLimit.center, boundLimit.size );
        }
    }
    #endregion
}
