/*
 * Reports whether the attackTarget object overlaps this 2D trigger. Enter and stay set the flag,
 * exit clears it, and Init resets it. Only entry calls the callback passed to Init(Action).
 */
using System;
using UnityEngine;

public class AttachToObjectTrigger : MonoBehaviour
{
    [SerializeField] private bool m_IsTriggerEnter;
    private Action m_TriggerEnterCallback;
    public GameObject attackTarget;

    public bool GetIsTriggerEnter()
    {
        return m_IsTriggerEnter;
    }

    public void Init(Action triggerEnterCallback)
    {
        m_TriggerEnterCallback = triggerEnterCallback;
        Init();
    }

    public void Init()
    {
        m_IsTriggerEnter = false;
    }

    void OnValidate()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(attackTarget == collision.gameObject)
        {
            m_IsTriggerEnter = true;
            m_TriggerEnterCallback?.Invoke();
        }
    }
    
    public void OnTriggerStay2D(Collider2D collision)
    {
        // Stay sets the flag again so it becomes true after Init cleared it mid-overlap, because
        // no new enter event arrives then.
        if(attackTarget == collision.gameObject)
        {
            m_IsTriggerEnter = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (attackTarget == collision.gameObject)
        {
            m_IsTriggerEnter = false;
        }
    }
}
