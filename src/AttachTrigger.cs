/*
 * When an active collider with the configured tag enters the trigger, its object becomes the
 * attached target. The anchor transform jumps to the target's position and the callback from Init
 * is invoked. From then on, Update pins the target to the anchor every frame. A later matching
 * entry replaces the target, and Init or disabling the component releases it.
 */
using UnityEngine;

public class AttachTrigger : MonoBehaviour
{
    public delegate void OnAttachEvent(GameObject targetObject);

    public Transform attachedPositionTransform;
    public string targetTagName;
    private OnAttachEvent _callbackFunction;
    private GameObject _targetObject = null;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(targetTagName) && other.isActiveAndEnabled)
        {
            _targetObject = other.gameObject;
            // Moving the anchor onto the target first keeps the target from jumping when Update
            // starts copying the anchor position onto it.
            attachedPositionTransform.position = _targetObject.transform.position;

            if (_callbackFunction != null)
            {
                _callbackFunction(_targetObject);
            }
        }
    }

    public void Init(OnAttachEvent newCallbackFunction, bool canAttach = false)
    {
        _callbackFunction = newCallbackFunction;
        _targetObject = null;
    }

    void Update()
    {
        if (_targetObject != null)
        {
            // Runs every frame while enabled, so any other movement applied to the target is
            // overwritten by the anchor position.
            _targetObject.transform.position = attachedPositionTransform.position;
        }
    }

    void OnDisable()
    {
        _targetObject = null;
    }
}
