/*
 * Falling obstacle whose speed the spawner applies each frame; when it dies it plays dieClip,
 * starts a trail explosion at its position and deactivates itself.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
public class AlleyGatorDropObject : BaseObject
{
    public AudioClip dieClip;
    public Vector3 speed = Vector3.zero;
    protected override void StartDie()
    {
        base.StartDie();
        SoundManager.Instance.PlayEffect3(dieClip);
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(base.transform.position, 1f, 0);
        base.gameObject.SetActive(value: false);
    }
}
