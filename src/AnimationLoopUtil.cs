/*
 * Records a loop-start point in the base layer's current animation state and jumps back to it when
 * LoopEnd is called, so the stretch between the two calls repeats. LoopStart captures the state
 * hash and start time only while none is stored; LoopEnd seeks back only while the component is
 * enabled and the same state is still playing.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationLoopUtil : MonoBehaviour
{
    private Animator m_Animator;
    private float m_LoopStartTime = 0f;
    private int m_LastAnimatonHash;

    void Awake()
    {
        m_Animator = GetComponent<Animator>();
        if (m_Animator == null)
        {
            Debug.LogError("m_Animator is Null");
        }
    }

    public void LoopStart()
    {
        if (!this.enabled)
        {
            return;
        }

        this.enabled = true;

        // Zero means nothing is stored, so the first call wins. Example: normalizedTime 2.3 on the
        // third pass stores 0.3. A capture of exactly 0 is taken again on the next call.
        if (m_LoopStartTime <= 0f)
        {
            AnimatorStateInfo animationState = m_Animator.GetCurrentAnimatorStateInfo(0);
            m_LastAnimatonHash = animationState.fullPathHash;
            m_LoopStartTime = animationState.normalizedTime % 1.0f;
        }
    }

    public void LoopStartWithReset()
    {
        m_LoopStartTime = 0f;
        LoopStart();
    }

    public void StopLoop()
    {
        this.enabled = false;
    }

    public float loopStartTime
    {
        get { return m_LoopStartTime; }
    }

    public void LoopEnd()
    {
        AnimatorStateInfo animationState = m_Animator.GetCurrentAnimatorStateInfo(0);
        if (this.enabled == true && m_LastAnimatonHash == animationState.fullPathHash)
        {
            m_Animator.Play(0, 0, m_LoopStartTime);
        }
    }
}
