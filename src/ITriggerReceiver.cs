using UnityEngine;

/// <summary>
/// Receives the trigger contacts that a TriggerDelegator on another collider passes on.
/// </summary>
public interface ITriggerReceiver
{
    void OnTriggerEnter2D(Collider2D other);
}
