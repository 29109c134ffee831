/*
 * On Start, the attached camera's orthographic size becomes notchCameraSize when a notch is
 * reported, or when applyToExceedMaxAspectRatio is set and the aspect ratio is too tall.
 */
using UnityEngine;

public class NotchScreenChangeCameraSize : MonoBehaviour
{
    public float notchCameraSize;
    public bool applyToExceedMaxAspectRatio;
    private Camera m_camera;

    private void Awake()
    {
        m_camera = GetComponent<Camera>();
    }

    private void Start()
    {
        if (NativeManager.ExistNotch() || (applyToExceedMaxAspectRatio && NativeManager.ExceedMaxHeightAspectRatio()))
        {
            m_camera.orthographicSize = notchCameraSize;
        }
    }
}
