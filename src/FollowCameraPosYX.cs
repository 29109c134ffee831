/*
 * Each LateUpdate, moves this object away from its Awake position by a fraction of how far the
 * camera-manager object has moved since this script first found it, on X, Y or both. Nothing moves
 * until that manager exists.
 */
using UnityEngine;

public class FollowCameraPosYX : MonoBehaviour
{
    public float followPercent = -0.15f;
    public bool followX = true;
	public bool followY = true;
	
	private Transform cameraT;
	private Vector3 oriPos;
	private Vector3 cameraOriPos;
	private Vector3 tmpV3;

    private void LateUpdate()
    {
        if (!SceneSingleton<CameraManager>.hasInstance)
        {
            return;
        }
        if (cameraT == null)
        {
            cameraT = SceneSingleton<CameraManager>.Instance.transform;
            cameraOriPos = cameraT.position;
        }

        tmpV3 = oriPos;

        if(followY)
            tmpV3.y -= (cameraOriPos.y - cameraT.position.y) * followPercent;
        if(followX)
            tmpV3.x -= (cameraOriPos.x - cameraT.position.x) * followPercent;

        this.transform.position = tmpV3;
    }

    void Awake()
    {
        oriPos = this.transform.position;
        tmpV3 = oriPos;
    }
}
