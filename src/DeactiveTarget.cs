/*
 * Deactivates a chosen GameObject whenever OnDeactive is invoked, typically from an event.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeactiveTarget : MonoBehaviour
{
    public GameObject target;
    public void OnDeactive()
    {
        target.SetActive(false);
    }
}
