/*
 * Spawns LittleToadie objects one at a time at random spawn points, and only while StageManager
 * reports the Playing state. Init must run first: it creates the tracking list and puts the
 * spawner in Idle. StartSpawn then starts a delay phase, and Update counts that delay before
 * releasing one toadie per spawnInterval until spawnMaxCount is reached, when IsAllSpawnComplete
 * turns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class LittleToadieContinuousSpawner : BaseLittleToadieSpawner
{
    enum State
    {
        Idle, firstSpawnDelay, Spawn, SpawnComplete
    }

    State m_State;

    public int spawnMaxCount = 10;

    public float firstSpawnDelay = 5f;
    public float spawnInterval = 1f;

    public Transform[] spawnPointArray;

    List<LittleToadie> m_ToadieObjectArray;

    int m_SpawnCount;
    float m_SpawnStateStartTime;
    float m_SpawnToadieLastSpawnTime;

    public void StartSpawn()
    {
        m_State = State.firstSpawnDelay;
        m_SpawnCount = 0;
    }

    public void SetMoveSpeed(float speed)
    {
        _baseDamage = speed;
    }

    public override void Init()
    {
        base.Init();

        m_ToadieObjectArray = new List<LittleToadie>();
        m_SpawnStateStartTime = 0f;
        m_State = State.Idle;
    }

    /// <summary>
    /// Affects only toadies already in the list; toadies spawned later are not changed.
    /// </summary>
    public void SetEveryToadieInvincible (bool invincible)
    {
        foreach (var toadie in m_ToadieObjectArray)
        {
            toadie.invincible = invincible;
        }
    }

    public bool IsAllSpawnComplete
    {
        get
        {
            return m_State == State.SpawnComplete;
        }
    }

    void Update()
    {
        if (SceneSingleton<StageManager>.Instance.gameState != StageManager.GameState.Playing)
            return;

        if (m_State == State.firstSpawnDelay)
        {
            m_SpawnStateStartTime += Time.deltaTime;
            if (m_SpawnStateStartTime > firstSpawnDelay)
            {
                m_State = State.Spawn;
                // Preloading a full interval makes the first toadie appear on the next Spawn-state
                // frame instead of one interval later.
                m_SpawnToadieLastSpawnTime = spawnInterval;
            }
            return;
        }

        if (m_State == State.Spawn)
        {
            m_SpawnToadieLastSpawnTime += Time.deltaTime;
            if (m_SpawnToadieLastSpawnTime >= spawnInterval)
            {
                // Subtracting keeps the overshoot: with an interval of 1 and 1.3 accumulated, 0.3
                // remains, so the next spawn comes 0.7 s later.
                m_SpawnToadieLastSpawnTime -= spawnInterval;
                Spawn();
            }
        }
    }

    void Spawn()
    {
        // The int Random.Range excludes its upper bound, so any spawn point can be picked; the
        // array must not be empty.
        m_ToadieObjectArray.Add(CreateLittleToadie(spawnPointArray[Random.Range(0, spawnPointArray.Length)].position));
        // Because of the pre-increment, the tenth call ends spawning when spawnMaxCount is 10, and
        // a max of 0 or less still allows one spawn.
        if (++m_SpawnCount >= spawnMaxCount)
        {
            m_State = State.SpawnComplete;
        }
    }
}
