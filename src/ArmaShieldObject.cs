/*
 * Shield collider that reports every hit as not taken. Each hit that IsHit accepts is recorded and
 * spawns a pooled effect halfway between the hit point and the shield, and the boss gets a shield
 * tint.
 */
using UnityEngine;
using AlteVoUtils;

public class ArmaShieldObject : BaseObject {

    public Arma arma;
    public GameObject shieldNameObject;
    public ObjectPool objectPool;

    protected override void Start() {
        Init();
    }

    public override bool OnHit(HitInfo info) {
        if (IsHit(info)) {
            SaveHitId(info);
            Vector3 pos = info.position;
            // Moves the effect half the distance from the hit point toward the shield's centre.
            pos -= (info.position - transform.position) * 0.5f;
            objectPool.GetObjectForType(shieldNameObject.name).transform.position = pos;
            arma.StartShieldColor();
        }
        return false;
    }

}
