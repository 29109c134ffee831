/*
 * Each LateUpdate, matches the target's world position and its X/Y world scale, and keeps local Z
 * scale at 1.
 */
using UnityEngine;

public class FollowPositionAndScale : MonoBehaviour
{
    public Transform target;

    private Vector3 connectScale;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        this.gameObject.transform.position = target.position;

        connectScale = target.lossyScale;
        // Lossy over local scale is the scaling the parents add, so dividing by it gives the local
        // scale that reaches the target's world scale. For example, 4 / 2 gives 2.
        connectScale.x /= (this.transform.lossyScale.x / this.transform.localScale.x);
        connectScale.y /= (this.transform.lossyScale.y / this.transform.localScale.y);
        connectScale.z = 1;
        this.transform.localScale = connectScale;
    }
}
