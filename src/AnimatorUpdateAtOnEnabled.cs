/*
 * Makes the assigned Animator evaluate once, with zero elapsed time, on each enable.
 */
using UnityEngine;

public class AnimatorUpdateAtOnEnabled : MonoBehaviour
{
    public Animator animator;

    void OnEnable()
    {
        animator.Update(0f);
    }
}
