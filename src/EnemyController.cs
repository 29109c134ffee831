/*
 * Acts as one enemy made of the sub enemies in subEnemyObjectArray. Init initializes each sub
 * enemy, links it back to this controller, sums their hp into this object's health and registers
 * an HP bar. WakeUp, StartPlay, invincible and item drops are forwarded to the sub enemies, while
 * OnHit on the controller itself always returns false. Die counts deaths and, on the last one,
 * points the camera at that enemy, reports the win to StageManager and may schedule the stage
 * clear dialogue. Awake must run before Init, because Init moves the camera target that Awake
 * picks.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 이 클레스는 하나의 EnemyController에 여러개의 몬스터가 속해 있을 때 사용함, EnemyController함수를 호출하면
/// subEnemyObjectArray 에 있는 SubEnemy들에 함수를 실행함.
/// </summary>
public class EnemyController : EnemyObject
{
    [Space]
    [Header("EnemyController")]
    public EnemyObject[] subEnemyObjectArray;
    /// <summary>
    /// When assigned, GetElevatorController returns it instead of the base result.
    /// </summary>
    public BaseDoorController elevatorController;
    public bool autoShowClearDialogue;
    /// <summary>
    /// Number of Die calls since the last Init, compared against the sub enemy count.
    /// </summary>
    private int m_DieCount;
   
    #region Camera Target
    public Transform cameraTargetTransform { get; set; }

    public Transform lastDeadEnemyTransform { get; private set; }
    #endregion

    /// <summary>
    /// When true, item drops use the base behaviour instead of being split across the sub enemies.
    /// </summary>
    protected bool m_UseBaseSetAndEnableItemDropFunction;

    #region Init
    public override void Init()
    {
        // Cancels invokes and coroutines, such as a DisplayStageClearDialogue still pending from
        // an earlier Die.
        CancelInvoke();
        StopAllCoroutines();
        // Reset before summing so that repeated Init calls don't accumulate hp; for example, sub
        // enemies with 100 and 50 hp give 150.
        hp = 0;
        for (int i = 0; i < subEnemyObjectArray.Length; i++)
        {
            subEnemyObjectArray[i].Init();
            subEnemyObjectArray[i].SetEnemyController(this);           
            hp += subEnemyObjectArray[i].hp;
        }
        HealthValue = hp;
        m_DieCount = 0;
        m_EnemyType = EnemyType.Main;
        SetCameraTargetPositionToCenterOfEnemyObjects();
        // HP Bar seteup
        SceneSingleton<StageManager>.Instance.SetHpBar(gameObject, (int)HealthValue, true);
    }
    #endregion

    /// <summary>
    /// subEnemyObjectArray가 다 불려짐 true
    /// </summary>    
    public bool Die(Transform enemyTransform, bool isEnemyDieFadeInOut, HitInfo info)
    {
        var isLastEnemy = false;

        m_DieCount++;
        // The call that brings the count up to the sub enemy count is the winning one; with 3 sub
        // enemies, the third call returns true.
        if (m_DieCount >= subEnemyObjectArray.Length)
        {
            isLastEnemy = true;
            lastDeadEnemyTransform = enemyTransform;
            SetCameraTargetTransform(enemyTransform);

            // Boss rush mode is treated like the fade-out case, both here and in
            // DisplayStageClearDialogue.
            SceneSingleton<StageManager>.Instance.WinGame(isEnemyDieFadeInOut || Global.Instance.isBossRushMode, info, enemyTransform);
            if (autoShowClearDialogue)
            {
                StartCoroutine(DisplayStageClearDialogue(isEnemyDieFadeInOut));
            }
        }
        return isLastEnemy;
    }

    #region Awake, GetElevatorController
    override protected void Awake()
    {       
        hp = 0;
        HealthValue = 0;
        m_OriginalPosition = transform.position;

        // The local variable shadows the property, hence the this. qualifier; without that child,
        // the controller's own transform becomes the camera target.
        var cameraTargetTransform = transform.Find("CameraTargetPosition");
        if (cameraTargetTransform != null)
        {
            this.cameraTargetTransform = cameraTargetTransform;
        }
        else
        {
            this.cameraTargetTransform = transform;
        }

        var textBalloonTransform = transform.Find("TextBalloonPosition");
        if (textBalloonTransform != null)
        {
            this.textBalloonTransform = textBalloonTransform;
        }
        else
        {
            this.textBalloonTransform = transform;
        }
    }

    public override BaseDoorController GetElevatorController(BaseDoorController controller)
    {
        if (elevatorController != null)
        {
            return elevatorController;
        }
        return base.GetElevatorController(controller);
    }
    #endregion

    #region OnHit, OnValidate
    public override bool OnHit(HitInfo info)
    {
        // The controller itself always reports no hit.
        return false;
    }

    protected override void OnValidate()
    {       
    }
    #endregion   
   
    public override bool invincible
    {
        get
        {
            // Reads only this object's flag; the setter pushes each new value to every sub enemy.
            return base.invincible;
        }
        set
        {
            base.invincible = value;
            for (int i = 0; i < subEnemyObjectArray.Length; i++)
            {
                subEnemyObjectArray[i].invincible = value;
            }
        }
    }

    #region SetAndEnableItemDrop
    public override void SetAndEnableItemDrop(int normalHitDropCount, int damagedHitDropCount, int dieDropCount)
    {
        if (m_UseBaseSetAndEnableItemDropFunction)
        {
            base.SetAndEnableItemDrop(normalHitDropCount, damagedHitDropCount, dieDropCount);
            return;
        }

        var subObjectCount = subEnemyObjectArray.Length;
        // Each sub enemy gets the rounded-up share, capped by what remains; for example, 5 drops
        // over 3 sub enemies give 2, 2 and 1, and 1 drop gives 1, 0 and 0.
        var normalHitDropCountDiv = Mathf.CeilToInt((float)normalHitDropCount / subObjectCount);
        var normalHitDropCountRemain = 0;
        var normalHitCount = 0;

        var damagedHitDropCountDiv = Mathf.CeilToInt((float)damagedHitDropCount / subObjectCount);
        var damagedHitDropCountRemain = 0;
        var damagedHitCount = 0;

        var dieDropCountDiv = Mathf.CeilToInt((float)dieDropCount / subObjectCount);
        var dieDropCountRemain = 0;
        var dieCount = 0;

        for (int i = 0; i < subObjectCount; i++)
        {
            // When a full share would pass the total, only the rest is given, which is 0 once the
            // total is used up.
            normalHitCount = normalHitDropCountRemain + normalHitDropCountDiv <= normalHitDropCount ? normalHitDropCountDiv : normalHitDropCount - normalHitDropCountRemain;
            normalHitDropCountRemain += normalHitCount;

            damagedHitCount = damagedHitDropCountRemain + damagedHitDropCountDiv <= damagedHitDropCount ? damagedHitDropCountDiv : damagedHitDropCount - damagedHitDropCountRemain;
            damagedHitDropCountRemain += damagedHitCount;

            dieCount = dieDropCountRemain + dieDropCountDiv <= dieDropCount ? dieDropCountDiv : dieDropCount - dieDropCountRemain;
            dieDropCountRemain += dieCount;

            subEnemyObjectArray[i].SetAndEnableItemDrop(normalHitCount, damagedHitCount, dieCount);
        }
    }
    #endregion
   
    #region DisplayStageClearDialogue
    /// <summary>
    /// Delays StartStageClearDialogue, waiting longer when the death took the fade-out or boss rush
    /// path that was also passed to WinGame.
    /// </summary>
    IEnumerator DisplayStageClearDialogue(bool isEnemyDieFadeInOut)
    {
        if (isEnemyDieFadeInOut || Global.Instance.isBossRushMode)
        {
            yield return new WaitForSeconds(12f);
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
        }

        StartStageClearDialogue();
    }
    #endregion

    public override void WakeUp()
    {
        for(int i = 0; i < subEnemyObjectArray.Length; i++)
        {
            subEnemyObjectArray[i].WakeUp();
        }
    }

    public override void StartPlay()
    {
        for (int i = 0; i < subEnemyObjectArray.Length; i++)
        {
            subEnemyObjectArray[i].StartPlay();
        }
    }

    /// <summary>
    /// Moves cameraTargetTransform to the mean sub enemy position; for example, (0,0,0) and (4,2,0)
    /// give (2,1,0). When Awake found no CameraTargetPosition child, this moves the controller's
    /// own transform. An empty array returns early, before the division by the count.
    /// </summary>
    protected virtual void SetCameraTargetPositionToCenterOfEnemyObjects()
    {
        if (subEnemyObjectArray.Length == 0)
        {
            return;
        }
        var position = Vector3.zero;
        for (var i = 0; i < subEnemyObjectArray.Length; i++)
        {
            position += subEnemyObjectArray[i].transform.position;
        }
        position /= subEnemyObjectArray.Length;
        cameraTargetTransform.position = position;
    }

    #region SetCameraTargetTransform
    /// <summary>
    /// After the last death, the camera and text balloon follow that enemy, using its MovingObject
    /// balloon point when it has one.
    /// </summary>
    void SetCameraTargetTransform(Transform enemyTransform)
    {
        cameraTargetTransform = enemyTransform;
        if (enemyTransform.GetComponent<MovingObject>() != null)
        {
            textBalloonTransform = enemyTransform.GetComponent<MovingObject>().textBalloonTransform;
        }
        else
        {
            textBalloonTransform = enemyTransform;
        }       
    }
    #endregion
}
