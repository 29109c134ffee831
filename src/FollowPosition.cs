/*
 * Each LateUpdate, copies the target's world position onto this object, as long as a target is
 * set.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour
{
    public Transform target;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        this.gameObject.transform.position = target.position;
    }
}
