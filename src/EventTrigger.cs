/*
 * Calls a stored callback with the colliding object whenever an active, enabled collider tagged
 * targetTagName enters this trigger.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour {
    public string targetTagName;
    public delegate void OnTriggerEvent (GameObject targetObject);
    OnTriggerEvent m_CallbackOnTriggerEvent;
    GameObject m_TargetObject;

    /// <summary>
    /// Init and SetOnTriggerEvent both replace the single stored callback.
    /// </summary>
    public void Init (OnTriggerEvent newCallbackFunction) {
        m_CallbackOnTriggerEvent = newCallbackFunction;
    }

    public void SetOnTriggerEvent (OnTriggerEvent newCallbackFunction) {
        m_CallbackOnTriggerEvent = newCallbackFunction;
    }

    private void OnTriggerEnter2D (Collider2D other) {
        if (!other.CompareTag (targetTagName) || !other.isActiveAndEnabled) {
            return;
        }
        // The target is saved even when no callback is set.
        m_TargetObject = other.gameObject;
        if (m_CallbackOnTriggerEvent != null) {
            m_CallbackOnTriggerEvent (m_TargetObject);
        }
    }
}
