/*
 * After ResetDelay is called, counts down lifeTime seconds of scaled time and then sets the
 * animator's speed to 1. Disabling the component cancels a pending countdown, and the animator
 * defaults to the one on this object.
 */
using UnityEngine;

public class AutoAnimationDelayedPlay : MonoBehaviour
{
    public Animator animator;
    public float lifeTime = 5f;
    private bool m_Begin;
    private float m_DelayTime;
    void Awake()
    {
        if(animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    public void ResetDelay()
    {
        m_DelayTime = lifeTime;
        m_Begin = true;
    }

    public void OnDisable()
    {
        m_Begin = false;
    }

    void Update()
    {
        if (!m_Begin)
        {
            return;
        }

        // Speed is set on the first frame the remaining time is zero or below, so the wait can
        // overrun by up to one frame.
        if (m_DelayTime <= 0f)
        {
            animator.speed = 1f;
            m_Begin = false;
        }
        else
        {
            m_DelayTime -= Time.deltaTime;
        }
    }
}
