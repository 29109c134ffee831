/*
 * Runs an enemy-less climbing stage that is won by height. Objects fall from shuffled spawn points
 * in weighted random batches. Init sums the batch weights and sets up the indicator and audio.
 * StartPlay pre-fills the shaft with MakeFirstObjects and switches to InDrop. Update then moves
 * every object each frame, spawns a batch after each random interval until the player passes the
 * stop line, and calls WinGame once the player passes the door line. Objects are culled once they
 * are inactive or more than 6 units below the player.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AlleyGatorSub : EnemyObject
{
    /// <summary>
    /// Update's phases, which only move forward: BeforeStart until StartPlay, InDrop while
    /// spawning, StopDrop after the player passes the stop line, and MeetDoor after the win.
    /// </summary>
    private enum DropObjectState
    {
        BeforeStart,
        InDrop,
        StopDrop,
        MeetDoor
    }
    [Space]
    [Header("AlleyGatorSub")]
    public AudioClip stageAmbienceClip;
    public GameObject indicatorObject;
    public Transform objectStopLine;
    public Transform doorOpenLine;
    public Transform fistDropObjectUnderLine;
    public BaseDoorController elevatorController;
    public ObjectPool objectPool;
    /// <summary>
    /// Entry i is the weight for a batch of i+1 objects. OnValidate expects the same length as
    /// dropPositionArray, which keeps each batch within the available spawn points.
    /// </summary>
    public int[] objectCountRateAtaTime = new int[]
    {
    2,
    3,
    1
    };
    public GameObject[] dropObjectArray;
    public Transform[] dropPositionArray;
    /// <summary>
    /// Both values must be negative, as OnValidate requires, so objects move down; each object gets
    /// a random speed between them.
    /// </summary>
    public float dropMinSpeed = -2f;
    public float dropMaxSpeed = -1.5f;
    /// <summary>
    /// Range for the delay between batches; each MakeDropObjects call draws a new value into
    /// m_DropInteval.
    /// </summary>
    public float dropMinInterval = 0.75f;
    public float dropMaxInterval = 2f;
    private DropObjectState m_DropState;
    private float m_ElapsedDropTime;
    private int m_ObjectCountTotalRate;
    private float m_OjbectStopLine;
    private float m_DoorOpenLine;
    private float m_DropInteval;
    /// <summary>
    /// Objects currently falling; every MoveDropObjects call moves all of them.
    /// </summary>
    private List<AlleyGatorDropObject> m_DropObjectList = new List<AlleyGatorDropObject>();
    /// <summary>
    /// Scratch list filled and emptied inside one MoveDropObjects call, so m_DropObjectList is not
    /// changed while it is being enumerated.
    /// </summary>
    private List<AlleyGatorDropObject> m_RemoveableObject = new List<AlleyGatorDropObject>();
    /// <summary>
    /// An object more than this many units below the player is culled.
    /// </summary>
    private readonly float m_ObjectRemoveThresHold = 6f;
    public override BaseDoorController GetElevatorController(BaseDoorController controller)
    {
        if (elevatorController != null)
        {
            return elevatorController;
        }
        return base.GetElevatorController(controller);
    }
    /// <summary>
    /// Sets zero health, records the start position and uses a child named TextBalloonPosition as
    /// the balloon anchor if one exists. The stop and door line heights are read only here, so
    /// moving those transforms later has no effect.
    /// </summary>
    protected override void Awake()
    {
        hp = 0;
        HealthValue = 0;
        m_OriginalPosition = base.transform.position;
        Transform transform = base.transform.Find("TextBalloonPosition");
        if (transform != null)
        {
            textBalloonTransform = transform;
        }
        else
        {
            textBalloonTransform = base.transform;
        }
        m_OjbectStopLine = ((Component)objectStopLine).transform.position.y;
        m_DoorOpenLine = ((Component)doorOpenLine).transform.position.y;
    }
    public override void Init()
    {
        hp = (ObscuredInt)0;
        // Clears tracking and deactivates every pooled child, so objects from an earlier run do
        // not linger.
        RemoveAllDropObjects();
        // Total weight used by MakeDropObjects; the default {2, 3, 1} gives 6.
        m_ObjectCountTotalRate = 0;
        foreach (int t in objectCountRateAtaTime)
        {
            m_ObjectCountTotalRate += t;
        }
        SceneSingleton<StageManager>.Instance.HideHpBar();
        m_DropState = DropObjectState.BeforeStart;
        m_EnemyType = EnemyObject.EnemyType.Main;
        // Fills the shared static player references only if nothing set them earlier.
        if (EnemyObject.m_PlayerObject == null)
        {
            EnemyObject.m_PlayerObject = SceneSingleton<StageManager>.Instance.playerObject;
            EnemyObject.m_Player = EnemyObject.m_PlayerObject.GetComponent<Player>();
        }
        // Parenting the indicator to the camera makes it move with the view.
        indicatorObject.transform.SetParent(SceneSingleton<CameraManager>.Instance.gameObject.transform);
        indicatorObject.SetActive(value: true);
        // The ambience clip is set as both the stage ambience and the BGM.
        SceneSingleton<StageManager>.Instance.stageAmbienceClip = stageAmbienceClip;
        SceneSingleton<StageManager>.Instance.stageBgmClip = stageAmbienceClip;
    }
    /// <summary>
    /// Same steps as MoveDropObjects, written with foreach loops.
    /// </summary>
    private bool MoveDropObjectsAlt(float deltaTime, bool isFirstMaking = false)
    {
        foreach (AlleyGatorDropObject dropObject in m_DropObjectList)
        {
            dropObject.transform.Translate(dropObject.speed * deltaTime);
        }
        if (isFirstMaking)
        {
            return true;
        }
        float playerY = EnemyObject.m_Player.transform.position.y;
        foreach (AlleyGatorDropObject dropObject in m_DropObjectList)
        {
            bool isFarBelow = playerY - dropObject.transform.position.y > m_ObjectRemoveThresHold;
            if (isFarBelow || !dropObject.gameObject.activeSelf)
            {
                m_RemoveableObject.Add(dropObject);
            }
        }
        if (m_RemoveableObject.Count > 0)
        {
            foreach (AlleyGatorDropObject dropObject in m_RemoveableObject)
            {
                dropObject.gameObject.SetActive(value: false);
                m_DropObjectList.Remove(dropObject);
            }
            m_RemoveableObject.Clear();
        }
        return true;
    }
    /// <summary>
    /// Moves each object by speed × deltaTime. Unless pre-filling, it then culls objects that are
    /// inactive (as StartDie on a drop object leaves them) or too far below the player. Example:
    /// player at y 10 and object at 3.5 gives 6.5 &gt; 6, so the object is deactivated and removed.
    /// It always returns true so it can sit inside MakeFirstObjects' loop condition.
    /// </summary>
    private bool MoveDropObjects(float deltaTime, bool isFirstMaking = false)
    {
        using (List<AlleyGatorDropObject>.Enumerator enumerator = m_DropObjectList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                AlleyGatorDropObject current = enumerator.Current;
                ((Component)current).transform.Translate(current.speed * deltaTime);
            }
        }
        // During pre-fill the player is not checked, so nothing is culled.
        if (!isFirstMaking)
        {
            float num = ((Component)EnemyObject.m_Player).transform.position.y;
            using (List<AlleyGatorDropObject>.Enumerator enumerator2 = m_DropObjectList.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    AlleyGatorDropObject current2 = enumerator2.Current;
                    if (num - ((Component)current2).transform.position.y > m_ObjectRemoveThresHold || !((Component)current2).gameObject.activeSelf)
                    {
                        m_RemoveableObject.Add(current2);
                    }
                }
            }
            if (m_RemoveableObject.Count > 0)
            {
                using (List<AlleyGatorDropObject>.Enumerator enumerator3 = m_RemoveableObject.GetEnumerator())
                {
                    while (enumerator3.MoveNext())
                    {
                        AlleyGatorDropObject current3 = enumerator3.Current;
                        ((Component)current3).gameObject.SetActive(value: false);
                        m_DropObjectList.Remove(current3);
                    }
                }
                m_RemoveableObject.Clear();
            }
        }
        return true;
    }
    public override void StartPlay()
    {
        // Pre-fill must run before InDrop so Update starts with a populated shaft and a seeded
        // spawn timer.
        MakeFirstObjects();
        m_DropState = DropObjectState.InDrop;
        EnemyObject.m_Player.StartSecondaryWeapon();
        SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component)EnemyObject.m_Player).transform, 0.5f);
    }
    /// <summary>
    /// Restarts the secondary weapon after a revive, as StartPlay does when play begins.
    /// </summary>
    public override void PlayerRevived()
    {
        EnemyObject.m_Player.StartSecondaryWeapon();
    }
    /// <summary>
    /// Builds the starting column as if dropping had already run for a while. Each pass spawns a
    /// batch, then advances every object by one whole interval. This repeats until the oldest
    /// object is at or below the limit or 100 batches are made. Then the whole column is shifted so
    /// the oldest object sits on the under line.
    /// </summary>
    private void MakeFirstObjects()
    {
        // dropMaxSpeed is negative, so this limit lies above the under line: with defaults, 2 ×
        // -1.5 = -3, and subtracting it places the limit 3 units above.
        float num = fistDropObjectUnderLine.position.y - dropMaxInterval * dropMaxSpeed;
        int remainTryCount = 100;
        do
        {
            MakeDropObjects();
            remainTryCount--;
        }
        while (!(((Component)m_DropObjectList[0]).transform.position.y <= num) && MoveDropObjects(m_DropInteval, isFirstMaking: true) && remainTryCount > 0);
        if (m_DropObjectList.Count <= 0)
        {
            Debug.LogError("MakeDropObjects Fail!!");
            return;
        }
        // Every object is shifted by the same offset, which keeps the spacing between them.
        float num2 = ((Component)m_DropObjectList[0]).transform.position.y - fistDropObjectUnderLine.position.y;
        Vector3 val = new Vector3(0f, -num2, 0f);
        GameObject val2 = null;
        using (List<AlleyGatorDropObject>.Enumerator enumerator = m_DropObjectList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                AlleyGatorDropObject current = enumerator.Current;
                ((Component)current).transform.Translate(val);
                val2 = ((Component)current).gameObject;
            }
        }
        // This is the last-spawned object's height relative to dropPositionArray[0] after the
        // final shuffle, turned into elapsed spawn time. Example: -1 / -2 × 1.5 s = 0.75 s.
        num2 = val2.transform.position.y - ((Component)dropPositionArray[0]).transform.position.y;
        m_ElapsedDropTime = num2 / dropMinSpeed * m_DropInteval;
    }
    /// <summary>
    /// Picks a batch size by weight and a new interval, then spawns that many random prefabs from
    /// the pool at distinct spawn points with random downward speeds.
    /// </summary>
    private void MakeDropObjects()
    {
        // Integer Random.Range excludes its upper bound, so num is 0 to total. With {2, 3, 1}: 0–1
        // gives 1 object, 2–4 gives 2, 5 gives 3, and 6 matches no weight, so the batch stays at
        // 1.
        int num = UnityEngine.Random.Range(0, m_ObjectCountTotalRate + 1);
        int num2 = 1;
        m_DropInteval = UnityEngine.Random.Range(dropMinInterval, dropMaxInterval);
        for (int i = 0; i < objectCountRateAtaTime.Length; i++)
        {
            if (num < objectCountRateAtaTime[i])
            {
                num2 += i;
                break;
            }
            num -= objectCountRateAtaTime[i];
        }
        // Shuffling and taking the first num2 entries gives each object in a batch its own spawn
        // point.
        Utils.ShuffleArray(dropPositionArray);
        for (int j = 0; j < num2; j++)
        {
            // The pool is looked up by the prefab's name, and each pooled object is re-initialized
            // before reuse.
            AlleyGatorDropObject component = objectPool.GetObjectForType(((Object)dropObjectArray[UnityEngine.Random.Range(0, dropObjectArray.Length)]).name).GetComponent<AlleyGatorDropObject>();
            component.Init();
            component.speed.y = UnityEngine.Random.Range(dropMinSpeed, dropMaxSpeed);
            component.transform.position = dropPositionArray[j].position;
            m_DropObjectList.Add(component);
        }
    }
    protected override void Update()
    {
        if (m_DropState == DropObjectState.InDrop)
        {
            MoveDropObjects(Time.deltaTime);
            // Above the stop line no new batches spawn, but existing objects keep moving.
            if (((Component)EnemyObject.m_Player).transform.position.y > m_OjbectStopLine)
            {
                m_DropState = DropObjectState.StopDrop;
            }
            else
            {
                m_ElapsedDropTime += Time.deltaTime;
                if (m_ElapsedDropTime > m_DropInteval)
                {
                    MakeDropObjects();
                    // MakeDropObjects has already drawn the next interval, so the overshoot is
                    // measured against the new value; if the new interval is longer, the result
                    // goes negative and the next batch waits longer.
                    m_ElapsedDropTime -= m_DropInteval;
                }
            }
        }
        else if (m_DropState == DropObjectState.StopDrop)
        {
            MoveDropObjects(Time.deltaTime);
            // Reaching the door line wins once: the state moves to MeetDoor, so this branch cannot
            // run again.
            if (((Component)EnemyObject.m_Player).transform.position.y > m_DoorOpenLine)
            {
                m_DropState = DropObjectState.MeetDoor;
                SceneSingleton<StageManager>.Instance.WinGame(isEnemyDieFadeInOut, new HitInfo(0), null);
                StartCoroutine(DisplayStageClearDialogue(isEnemyDieFadeInOut));
            }
        }
        else if (m_DropState == DropObjectState.MeetDoor)
        {
            MoveDropObjects(Time.deltaTime);
        }
    }
    /// <summary>
    /// Starts StageManager.DisplayStartPlay(true) as a coroutine when the start dialogue finishes.
    /// </summary>
    public override void OnFinishStageStartDialogue()
    {
        StartCoroutine(SceneSingleton<StageManager>.Instance.DisplayStartPlay(true));
    }
    /// <summary>
    /// Empty override, so no item-drop counts are applied for this enemy.
    /// </summary>
    public override void SetAndEnableItemDrop(int normalHitDropCount, int damagedHitDropCount, int dieDropCount)
    {
    }
    /// <summary>
    /// Logs editor errors when the two arrays differ in length, when the weights sum to zero or
    /// less, or when either drop speed is not negative.
    /// </summary>
    protected override void OnValidate()
    {
        if (objectCountRateAtaTime.Length != dropPositionArray.Length)
        {
            Debug.LogError("dropPositionXArray Length must be same objectCountRateAtaTime Length ");
        }
        int num = 0;
        foreach (int i in objectCountRateAtaTime)
        {
            num += i;
        }
        if (num <= 0)
        {
            Debug.LogError("Must Be objectCountRateAtaTime total value > 0)");
        }
        if (dropMinSpeed >= 0f || dropMaxSpeed >= 0f)
        {
            Debug.LogError("Must Be dropSpeed < 0)");
        }
    }
    /// <summary>
    /// Forgets all tracked objects and deactivates every child of the pool's transform.
    /// </summary>
    private void RemoveAllDropObjects()
    {
        m_DropObjectList.Clear();
        m_RemoveableObject.Clear();
        Utils.DeactiveChildrens(objectPool.transform);
    }
    /// <summary>
    /// Waits 12 s when the win uses the fade and 0.1 s otherwise, then hides the indicator and
    /// starts the clear dialogue.
    /// </summary>
    private IEnumerator DisplayStageClearDialogue(bool isEnemyDieFadeInOut)
    {
        if (isEnemyDieFadeInOut)
        {
            yield return new WaitForSeconds(12f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }
        indicatorObject.SetActive(value: false);
        StartStageClearDialogue();
    }
    /// <summary>
    /// Same steps as RemoveAllDropObjects.
    /// </summary>
    private void RemoveAllDropObjectsAlt()
    {
        m_DropObjectList.Clear();
        m_RemoveableObject.Clear();
        Utils.DeactiveChildrens(objectPool.transform);
    }
    /// <summary>
    /// Same pre-fill loop as MakeFirstObjects with a limit of 113 batches; the shift applied
    /// afterwards uses a different vector.
    /// </summary>
    private void MakeFirstObjectsAlt()
    {
        float num = fistDropObjectUnderLine.position.y - dropMaxInterval * dropMaxSpeed;
        int remainTryCount = 113;
        do
        {
            MakeDropObjects();
            remainTryCount--;
        }
        while (!(((Component)m_DropObjectList[0]).transform.position.y <= num) && MoveDropObjects(m_DropInteval, isFirstMaking: true) && remainTryCount > 0);
        if (m_DropObjectList.Count <= 0)
        {
            Debug.LogError("MakeDropObjects Fail!!");
            return;
        }
        float num2 = ((Component)m_DropObjectList[0]).transform.position.y - fistDropObjectUnderLine.position.y;
        Vector3 val = new Vector3(-527f, num2, -1293f);
        GameObject val2 = null;
        using (List<AlleyGatorDropObject>.Enumerator enumerator = m_DropObjectList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                AlleyGatorDropObject current = enumerator.Current;
                ((Component)current).transform.Translate(val);
                val2 = ((Component)current).gameObject;
            }
        }
        num2 = val2.transform.position.y - ((Component)dropPositionArray[0]).transform.position.y;
        m_ElapsedDropTime = num2 / dropMinSpeed * m_DropInteval;
    }
    /// <summary>
    /// Always returns false, whatever HitInfo is passed.
    /// </summary>
    public override bool OnHit(HitInfo info)
    {
        return false;
    }
    /// <summary>
    /// Same weighted batch logic as MakeDropObjects.
    /// </summary>
    private void MakeDropObjectsAlt()
    {
        int num = UnityEngine.Random.Range(0, m_ObjectCountTotalRate + 1);
        int num2 = 1;
        m_DropInteval = UnityEngine.Random.Range(dropMinInterval, dropMaxInterval);
        for (int i = 0; i < objectCountRateAtaTime.Length; i++)
        {
            if (num < objectCountRateAtaTime[i])
            {
                num2 += i;
                break;
            }
            num -= objectCountRateAtaTime[i];
        }
        Utils.ShuffleArray(dropPositionArray);
        for (int j = 0; j < num2; j++)
        {
            AlleyGatorDropObject component = objectPool.GetObjectForType(((Object)dropObjectArray[UnityEngine.Random.Range(0, dropObjectArray.Length)]).name).GetComponent<AlleyGatorDropObject>();
            component.Init();
            component.speed.y = UnityEngine.Random.Range(dropMinSpeed, dropMaxSpeed);
            component.transform.position = dropPositionArray[j].position;
            m_DropObjectList.Add(component);
        }
    }
    /// <summary>
    /// Same waits and steps as DisplayStageClearDialogue.
    /// </summary>
    private IEnumerator DisplayStageClearDialogueAlt(bool isEnemyDieFadeInOut)
    {
        if (isEnemyDieFadeInOut)
        {
            yield return new WaitForSeconds(12f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }
        indicatorObject.SetActive(value: false);
        StartStageClearDialogue();
    }
}
