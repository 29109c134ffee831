/*
 * Varies the stick bomb with a random fuse between minFuseTime and maxFuseTime, a shadow that is
 * never rotated, and one pooled explosion effect in place of the base four-burst sequence.
 */
using System.Collections;
using UnityEngine;

public class SmileyStickBomb : StickBomb
{
    public GameObject smileyStickBombExplosion;

    public float minFuseTime = 2f;
    public float maxFuseTime = 4f;

    protected override void PostInit()
    {
        // Runs at the end of Init, after curFuseTime was set from fuseTime, so this random value
        // is the one that counts.
        curFuseTime = Random.Range(minFuseTime, maxFuseTime);
    }

    protected override void RotateShadow()
    {
        
    }

    protected override IEnumerator StartExplosion()
    {
        // 폭팔 이펙트 나타나는 부분
        yield return null;
        // The yield above delays the shake, sound and effect by one frame after StartDie starts
        // the coroutine.
        SceneSingleton<CameraManager>.Instance.Shake(.2f, 0.2f);
        SoundManager.Instance.PlayEffect(explosionClipArray[Random.Range(0, explosionClipArray.Length)]);
        SceneSingleton<ExplosionManager>.Instance.StartExplosion(smileyStickBombExplosion.name, transform.position);
        
        OnDeactive();
    }
}
