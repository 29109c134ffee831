/*
 * Fires a chain of explosions at the configured points, each after its own delay counted from the
 * previous one, with optional camera shake per point. StartExplosion starts at the first entry and
 * plays the sound once. Init and OnDisable stop any pending step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointExplosion : MonoBehaviour
{
    [System.Serializable]
    public struct ExplosionInfo
    {
        public Transform positionTransform;
        public float delay;
        public float scale;
        public bool isShake;
        public float shakeTime;
        public float shakeIntensity;
    }

    public AudioClip explosionsClip;
    public ExplosionInfo[] explosionInfo;

    public void OnValidate()
    {
        for (int i = 0; i < explosionInfo.Length; i++)
        {
        }
    }

    public void Init()
    {
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void StartExplosion()
    {
        // The chain begins at index 0, so explosionInfo needs at least one entry.
        StartCoroutine(Explosion(0));
        if (explosionsClip != null)
        {
            SoundManager.Instance.PlayEffect3(explosionsClip);
        }
    }

    private IEnumerator Explosion(int index)
    {
        // Delays add up: delays of 0.2 and 0.5 fire at 0.2 s and 0.7 s after the start.
        yield return new WaitForSeconds(explosionInfo[index].delay);

        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(explosionInfo[index].positionTransform.position, explosionInfo[index].scale);
        if(explosionInfo[index].isShake)
        {
            SceneSingleton<CameraManager>.Instance.Shake(explosionInfo[index].shakeTime, explosionInfo[index].shakeIntensity, 0.017f, true);
        }
        index++;


        if (index < explosionInfo.Length)
    {
            // Each step starts the next as a new coroutine, so StopAllCoroutines can cancel
            // whichever step is waiting.
            StartCoroutine(Explosion(index));
        }
    }
}
