/*
 * Base class for primary weapon controllers. It keeps the count of shots left in an obscured int,
 * held between zero and maxBombCount. DecreaseRemainCount spends a shot and records the usage.
 * IncreaseRemainCount refunds a shot either now or after a delay. Both refresh the bomb counter
 * panel and the primary button.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PrimaryWeaponController : WeaponController
{
    [Header("Weapon")]
    [Space(15)]
    public GameObject weaponObject;
    public float attackMotionStayTime = 0.2f;

    protected List<GameObject> m_BombList;
    protected ObscuredInt m_RemainBombCount;

    [Header("(Upgrade) Count")]
    public ObscuredInt maxBombCount = 1;

    public virtual bool canUse
    {
        get
        {
            return m_RemainBombCount > 0;
        }
    }

    public virtual bool CanPlayerMove()
    {
        return true;
    }

    public int remainBombCount
    {
        get
        {
            return m_RemainBombCount;
        }
    }

    public override void Init()
    {
        base.Init();
        m_RemainBombCount = maxBombCount;

        // Drops any delayed refill still pending from before the reset.
        StopAllCoroutines();
    }

    /// <summary>
    /// Scans only the active objects in m_BombList and compares squared distances, which avoids a
    /// square root. Returns null when no object is active.
    /// </summary>
    public GameObject GetClosestBomb(Vector3 from)
    {
        GameObject closestObj = null;
        float minSqrMagnitude = float.PositiveInfinity;

        for (int i = 0; i < m_BombList.Count; i++)
        {
            if (m_BombList[i].activeSelf)
            {
                float sqrMagnitude = (from - m_BombList[i].transform.position).sqrMagnitude;

                if (sqrMagnitude < minSqrMagnitude)
                {
					minSqrMagnitude = sqrMagnitude;
					closestObj = m_BombList[i];
                }
            }
        }

        return closestObj;
    }

    public void IncreaseRemainCount(float delay)
    {
        // A zero or negative delay refills within the same call.
        if (delay <= 0)
        {
            IncreaseRemainCountNow();
        }
        else
        {
            StartCoroutine(IncreaseRemainCountCoroutine(delay));
        }
    }

    private IEnumerator IncreaseRemainCountCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        IncreaseRemainCountNow();
    }

    private void IncreaseRemainCountNow()
    {
        m_RemainBombCount += 1;
        // Clamped, so refills beyond the maximum are lost. For example, with a max of 1 and a
        // count of 1, a refill keeps the count at 1.
        if (m_RemainBombCount > maxBombCount)
        {
            m_RemainBombCount = maxBombCount;
        }

        SceneSingleton<WeaponManager>.Instance.bombCounterPanel.SetActiveBombs(m_RemainBombCount);
        SceneSingleton<WeaponManager>.Instance.SetPrimaryButtonInteractable();
    }

    protected void DecreaseRemainCount()
    {
        m_RemainBombCount -= 1;
        if (m_RemainBombCount < 0)
        {
            m_RemainBombCount = 0;
        }

        SceneSingleton<WeaponManager>.Instance.bombCounterPanel.SetActiveBombs(m_RemainBombCount);
        SceneSingleton<WeaponManager>.Instance.SetPrimaryButtonInteractable();

        // Each spent shot is counted for the stage score and in both usage logs.
        Singleton<StageScoreManager>.Instance.AddPrimaryWeaponUseCount();

        Global.Instance.IncreaseLog("UsePrimary", 1);
        Global.Instance.IncreaseLog("UseWeapon", 1, m_WeaponId);
    }
}
