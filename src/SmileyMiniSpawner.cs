/*
 * Spawns mini smileys from a shared object pool at the start point given to Init, which must run
 * before Spawn. Each spawned instance is remembered so that GetRemainCount can count the ones
 * still active and EveryDie can kill them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmileyMiniSpawner : MonoBehaviour
{
    public ObjectPool objectPool;
    public GameObject miniSmileyObject;

    public Transform moveBoundaryTopLeft;
    public Transform moveBoundaryButtomRight;

    private Transform m_StartPosition;

    private List<Smiley_L3Mini> m_AttackedInstance = new List<Smiley_L3Mini>();

    public void Spawn(float angle)
    {
        GameObject instance = objectPool.GetObjectForType(miniSmileyObject.name);
        Smiley_L3Mini mini = instance.GetComponent<Smiley_L3Mini>();
        // Pooled objects are reused, so the same instance can come back; this check keeps it in
        // the list only once.
        if (!m_AttackedInstance.Contains(mini))
        {
            m_AttackedInstance.Add(mini);
        }
        mini.SetProvokeMoveAngle(angle, moveBoundaryTopLeft, moveBoundaryButtomRight);
        mini.Init();
        instance.transform.position = m_StartPosition.position;
    }

    public int GetRemainCount()
    {
        int result = 0;
        foreach (Smiley_L3Mini mini in m_AttackedInstance)
        {
            if (mini.gameObject.activeSelf)
            {
                ++result;
            }
        }
        // When none are active the list is emptied, so the next batch is counted from scratch.
        if (result == 0)
        {
            m_AttackedInstance.Clear();
        }
        return result;
    }

    public void EveryDie()
    {
        foreach (Smiley_L3Mini mini in m_AttackedInstance)
        {
            if (mini.gameObject.activeSelf)
            {
                mini.DoDie();
            }
        }
    }

    public void Init(Transform startPosition)
    {
        m_StartPosition = startPosition;
    }
}
