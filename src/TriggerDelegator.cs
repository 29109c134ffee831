/*
 * Forwards this object's 2D trigger enter events to an ITriggerReceiver chosen in Start.
 */
using UnityEngine;

public class TriggerDelegator : MonoBehaviour
{
    public Component receiver;
    private ITriggerReceiver m_TriggerReceiver;

    private void Start()
    {
        if (receiver != null)
        {
            // Uses the receiver itself if it implements the interface, otherwise the first such
            // component on its GameObject; with none, events are dropped.
            m_TriggerReceiver = receiver as ITriggerReceiver;
            if (m_TriggerReceiver == null)
            {
                m_TriggerReceiver = receiver.gameObject.GetComponent<ITriggerReceiver>();
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (m_TriggerReceiver != null)
        {
            m_TriggerReceiver.OnTriggerEnter2D(other);
        }
    }
}
