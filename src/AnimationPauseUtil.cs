/*
 * Freezes the sibling Animator by setting its speed to zero, and restores speed 1 whenever the
 * component is enabled. Pause requests are ignored while the component is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationPauseUtil : MonoBehaviour
{
    private Animator m_Animator;

    void Awake()
    {
        m_Animator = GetComponent<Animator>();
        if (m_Animator == null)
        {
            Debug.LogError("m_Animator is Null");
        }
    }

    private void OnEnable()
    {
        if (m_Animator != null)
        {
            m_Animator.speed = 1f;
        }
    }

    public void AnimationPause()
    {
        if (!this.enabled)
        {
            return;
        }

        m_Animator.speed = 0f;
    }
}
