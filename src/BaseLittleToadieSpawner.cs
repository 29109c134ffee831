/*
 * Serves as a pooled base spawner that creates little toadies carrying a shared base damage and
 * keeps a count of how many are alive. It fires OnLittleToadiesAllDead with the HitInfo of the
 * decrement that brings the count to zero. The counter changes only through
 * IncreaseLittleToadieCount and DecreaseLittleToadieCount, so callers must pair them. It also
 * sprays pooled DropObject particles, cycling through the particle prefabs.
 */
using System;
using UnityEngine;

public class BaseLittleToadieSpawner : ObjectPoolController
{
    public GameObject[] littleToadieObject;
    public GameObject[] littleToadieParticleObjectArray;

    /// <summary>
    /// Cleared in Init, so subscribers must register again after every Init.
    /// </summary>
    public System.Action<HitInfo> OnLittleToadiesAllDead;

    protected int _nowLittleToadieCount;
    protected int _playEffectIndex;
    protected float _baseDamage;

    private const int POOL_SIZE_LITTLE_TOADIE = 1;
    private const int POOL_SIZE_LITTLE_PARTICLE = 2;

    /// <summary>
    /// Half-width, in degrees, of the cone around the hit direction used for directed particles.
    /// </summary>
    private const float PARTICLE_SPAWN_OFFSET_ANGLE = 30f;
    private const float PARTICLE_SPAWN_HEIGHT_SPEED_SCALE = 0.5f;

    private const float PARTICLE_SPAWN_SCALE_BASE = 0.1f;
    private const float PARTICLE_SPAWN_HEIGHT_SPEED_MIN = 0.5f;
    private const float PARTICLE_SPAWN_HEIGHT_SPEED_MAX = 2f;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init()
    {
        base.Init();

        _nowLittleToadieCount = 0;
        _playEffectIndex = 0;

        OnLittleToadiesAllDead = null;
    }

    protected LittleToadie CreateLittleToadie(Vector3 position)
    {
        // Integer Random.Range excludes the upper bound, so every index from 0 to Length-1 can be
        // picked; the pool is then looked up by that prefab's name.
        GameObject newLittleToadieObject = GetObject(littleToadieObject[UnityEngine.Random.Range(0, littleToadieObject.Length)].name);
        LittleToadie littleToadie = newLittleToadieObject.GetComponent<LittleToadie>();
        // Uses whatever _baseDamage the subclass has set before this call.
        littleToadie.Init(position, _baseDamage);

        return littleToadie;
    }

    public void IncreaseLittleToadieCount()
    {
        ++_nowLittleToadieCount;
    }

    public void DecreaseLittleToadieCount(HitInfo info)
    {
        --_nowLittleToadieCount;

        // The clamp means a decrement below zero still fires the event again: count 1 goes to 0
        // and fires, and a further call goes to -1, is clamped to 0 and fires again.
        if (_nowLittleToadieCount <= 0)
        {
            _nowLittleToadieCount = 0;
            if (OnLittleToadiesAllDead != null)
            {
                OnLittleToadiesAllDead(info);
            }
    }
    }

    private void StartParticle(Vector3 position, Vector3 direction, float height, float speed = 4, float heightSpeed = 1)
    {
        string name;
        // The running index is taken modulo 5, so successive particles use prefabs 0,1,2,3,4,0,1
        // and so on.
        name = littleToadieParticleObjectArray[_playEffectIndex % 5].name;
        ++_playEffectIndex;

        GameObject newParticle = GetObject(name);
        DropObject particle = newParticle.GetComponent<DropObject>();

        particle.Init(position, direction, speed, height, heightSpeed);
    }

    public void StartParticles(Vector3 position, Vector3 direction, float speed)
    {
        const int popUpCount = 1;

        // The hit direction's angle is used only for the directed burst when speed is positive.
        float directionAngle = Utils.DirectionToAngle(direction);

        float angle = 0f;
        // One particle flies in a fully random direction at a speed in [0.5, 2], with half that as
        // height speed; for example, speed 1.2 gives height speed 0.6.
        for (int i = 0; i < popUpCount; ++i)
        {
            angle = UnityEngine.Random.Range(0f, 360f);
            Vector3 drectionVector = Utils.AngleToDirection(angle);
            float newSpeed = UnityEngine.Random.Range(PARTICLE_SPAWN_HEIGHT_SPEED_MIN, PARTICLE_SPAWN_HEIGHT_SPEED_MAX);
            // PARTICLE_SPAWN_SCALE_BASE is passed as StartParticle's height argument.
            StartParticle(position, drectionVector, PARTICLE_SPAWN_SCALE_BASE, newSpeed,
                newSpeed * PARTICLE_SPAWN_HEIGHT_SPEED_SCALE);
        }

        // Two more particles follow. With positive speed they fan within ±30° of the direction and
        // have speed added, so speed 3 gives 3.5 to 5 with height speed 1.75 to 2.5. With zero
        // speed they scatter in any direction at 0.5 to 2.
        for (int i = 0; i < 2; ++i)
        {
            if (speed > 0)
            {
                angle = directionAngle + UnityEngine.Random.Range(-PARTICLE_SPAWN_OFFSET_ANGLE, PARTICLE_SPAWN_OFFSET_ANGLE);
            }
            else
            {
                angle = UnityEngine.Random.Range(0f, 360f);
            }
            Vector3 toss = Utils.AngleToDirection(angle);
            float newSpeed = speed + UnityEngine.Random.Range(PARTICLE_SPAWN_HEIGHT_SPEED_MIN, PARTICLE_SPAWN_HEIGHT_SPEED_MAX);
            StartParticle(position, toss, PARTICLE_SPAWN_SCALE_BASE, newSpeed,
                newSpeed * PARTICLE_SPAWN_HEIGHT_SPEED_SCALE);
        }
    }
}
