/*
 * Public entry points, usable from events, that forward a shake of a given duration to the scene's
 * CameraManager; the strong and down variants pass fixed extra arguments.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public void OnCameraShakeStrong(float time)
    {
        SceneSingleton<CameraManager>.Instance.Shake(time, 0.5f, 0.017f, true);
    }
    public void OnCameraShake(float time)
    {
        SceneSingleton<CameraManager>.Instance.Shake(time);
    }
    public void OnCameraShakeDown(float time)
    {
        SceneSingleton<CameraManager>.Instance.ShakeDown(time, 0.2f);
    }
}
