/*
 * Each frame, copies the camera parent's x and y onto this object while keeping its own z. Using
 * LateUpdate lets it follow camera movement made during Update.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    private Transform camTransform;
    void Start()
    {
        this.camTransform = SceneSingleton<CameraManager>.Instance.cameraParent;
    }

    void LateUpdate()
    {
        this.transform.position = new Vector3(camTransform.position.x, camTransform.position.y, this.transform.position.z);
    }
}
