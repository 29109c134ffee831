/*
 * Each LateUpdate after Init, keeps this object at the target's position plus a fixed offset. Stop
 * clears the target, which leaves the object where it last was.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    private Transform followTarget;
    private Vector3 offSet;

    public void Stop()
    {
        followTarget = null;
    }

    public void Init(Transform target , Vector3 offSet)
    {
        this.followTarget = target;
        this.offSet = offSet;
    }

    private void LateUpdate()
    {
        if (followTarget == null)
            return;

        this.gameObject.transform.position = followTarget.position + offSet;
    }

}
