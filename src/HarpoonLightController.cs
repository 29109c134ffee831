/*
 * Drives an indicator animation: it switches to the pressed look while an active bomb-tagged
 * collider is inside its trigger, and back to idle when that collider leaves or a harpoon is
 * fired.
 */
using UnityEngine;

public class HarpoonLightController : MonoBehaviour
{
    public Animator animator;

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Bomb"))
        {
            animator.SetTrigger(MetaData.IsIdleTrigger);
        }
    }

    public void HarpoonFired()
    {
        animator.SetTrigger(MetaData.IsIdleTrigger);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bomb"))
        {
            // Only an active, enabled bomb collider switches the light on.
            if (collision.isActiveAndEnabled)
            {
                animator.SetTrigger(MetaData.IsPressTrigger);
            }
        }
    }
}
