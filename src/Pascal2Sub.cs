/*
 * Runs a stage section driven by how high the player climbs. Init hides the three enemy groups,
 * aims the falling spawner at the player and sets one clip as both ambience and BGM. Update then
 * steps through a one-way sequence as the player's y passes each line: start drops, stop them and
 * show group 1, restart drops, stop them and show group 2, then show group 3. OnDrawGizmos draws
 * these lines in the editor.
 */
using System.Collections;
using UnityEngine;



public class Pascal2Sub : EnemyController
{
    public AudioClip stageAmbienceClip;

    [Header("Drop Info")]
    public float dropMinInterval;
    public FallingSpawner fallingSpawner;
    public float dropMaxInterval = 0.5f;
    public float dropTargetRadius = 0.5f;
    public float dropFallingSpeed = 30f;

    /// <summary>
    /// These are world y values compared with the player's y, and each transition needs the player
    /// strictly above its line. Each state checks only its own line, so a later line matters only
    /// after the earlier one has been passed.
    /// </summary>
    public float dropStartLineY, drop1StopLineY, drop2StartLineY, grup2ActiveLineY, grup3ActiveLineY;
    public GameObject enemyGroup1, enemyGroup2, enemyGroup3;

    enum StageState
    {
        /// <summary>
        /// BeforeInit is the first member, so it is the value before Init runs, and Update does
        /// nothing while in it.
        /// </summary>
        BeforeInit, Idle, Drop1, EnemyGroup1, Drop2, EnemyGroup2, EnemyGroup3
    }
    StageState m_CurrentStageState;

    void StartDrop1()
    {
        m_CurrentStageState = StageState.Drop1;
        fallingSpawner.StartFire(true);
    }

    public override void Init()
    {
        base.Init();

        // The player is looked up from StageManager only if not already set; fallingSpawner.Init
        // below and every Update branch depend on it.
        if (EnemyObject.m_PlayerObject == null)
        {
            EnemyObject.m_PlayerObject = SceneSingleton<StageManager>.Instance.playerObject;
            EnemyObject.m_Player = EnemyObject.m_PlayerObject.GetComponent<Player>();
        }

        m_CurrentStageState = StageState.Idle;
        fallingSpawner.Init(EnemyObject.m_Player.transform);
        fallingSpawner.SetValues(dropMinInterval, dropMaxInterval, dropTargetRadius, dropFallingSpeed);
        enemyGroup1.SetActive(false);
        enemyGroup2.SetActive(false);
        enemyGroup3.SetActive(false);
        SceneSingleton<StageManager>.Instance.stageAmbienceClip = stageAmbienceClip;
        SceneSingleton<StageManager>.Instance.stageBgmClip = stageAmbienceClip;
    }

    /// <summary>
    /// Empty override, so the base class's camera-target step does nothing for this stage.
    /// </summary>
    protected override void SetCameraTargetPositionToCenterOfEnemyObjects()
    {
        ;
    }

    /// <summary>
    /// Waits 12 seconds before the clear dialogue only when the flag is true; otherwise the
    /// dialogue starts on the coroutine's first step.
    /// </summary>
    IEnumerator DisplayStageClearDialogue(bool isEnemyDieFadeInOut)
    {
        if (isEnemyDieFadeInOut)
        {
            yield return new WaitForSeconds(12f);
        }
        StartStageClearDialogue();
    }

    protected override void Update()
    {
        base.Update();

        // At most one transition happens per frame. If the player passes several lines at once,
        // the remaining steps follow on later frames.
        switch (m_CurrentStageState)
        {
            case StageState.BeforeInit:
                break;

            case StageState.Idle:
                {
                    Vector3 playerPosition = EnemyObject.m_Player.transform.position;
                    if (playerPosition.y > dropStartLineY)
                    {
                        StartDrop1();
                    }
                    break;
                }

            case StageState.Drop1:
                {
                    Vector3 playerPosition = EnemyObject.m_Player.transform.position;
                    if (playerPosition.y > drop1StopLineY)
                    {
                        StopDrop1();
                    }
                    break;
                }
            case StageState.EnemyGroup1:
                {
                    Vector3 playerPosition = EnemyObject.m_Player.transform.position;
                    if (playerPosition.y > drop2StartLineY)
                    {
                        StartDrop2();
                    }
                    break;
                }

            case StageState.Drop2:
                {
                    Vector3 playerPosition = EnemyObject.m_Player.transform.position;
                    if (playerPosition.y > grup2ActiveLineY)
                    {
                        ActiveEnemyGroup2();
                    }
                    break;
                }

            case StageState.EnemyGroup2:
                {
                    Vector3 playerPosition = EnemyObject.m_Player.transform.position;
                    if (playerPosition.y > grup3ActiveLineY)
                    {
                        ActiveEnemyGroup3();
                    }
                    break;
                }

            // EnemyGroup3 is terminal: no state leaves it.
            case StageState.EnemyGroup3:
                break;
        }
    }

    void ActiveEnemyGroup3()
    {
        m_CurrentStageState = StageState.EnemyGroup3;
        enemyGroup3.SetActive(true);
    }

    void ActiveEnemyGroup2()
    {
        m_CurrentStageState = StageState.EnemyGroup2;
        fallingSpawner.StopFire();
        enemyGroup2.SetActive(true);
    }

    void StopDrop1()
    {
        m_CurrentStageState = StageState.EnemyGroup1;
        fallingSpawner.StopFire();
        enemyGroup1.SetActive(true);
    }

    void StartDrop2()
    {
        m_CurrentStageState = StageState.Drop2;
        fallingSpawner.StartFire(true);
    }

    void OnDrawGizmos()
    {
        // Cyan marks the two lines that start drops. Blue marks the line that stops the first drop
        // and the two group-activation lines. Each line is drawn from x -4 to 4.
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(new Vector3(-4, dropStartLineY), new Vector3(4, dropStartLineY));
        Gizmos.DrawLine(new Vector3(-4, drop2StartLineY), new Vector3(4, drop2StartLineY));

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(new Vector3(-4, drop1StopLineY), new Vector3(4, drop1StopLineY));
        Gizmos.DrawLine(new Vector3(-4, grup2ActiveLineY), new Vector3(4, grup2ActiveLineY));
        Gizmos.DrawLine(new Vector3(-4, grup3ActiveLineY), new Vector3(4, grup3ActiveLineY));
    }
}
