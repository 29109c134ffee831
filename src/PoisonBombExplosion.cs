/*
 * Damages what enters the trigger and, when the hit is accepted, registers the target for poison
 * with the active primary weapon, if that weapon is a PoisonBombController.
 */
using UnityEngine;
public class PoisonBombExplosion : MonoBehaviour
{
    private int _bombId;
    protected int _damage;
    protected string _weaponId;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.isActiveAndEnabled)
            return;

        BaseObject target = other.GetComponentInParent<BaseObject>();

        if (target != null)
        {
            bool hitResult = target.OnHit(new HitInfo(_damage, transform.position, Vector3.zero, 2.0f, _bombId, _weaponId, false));

            if (hitResult)
            {
                // The as cast yields null when another weapon type is active, and then no poison
                // is registered.
                PoisonBombController controller = SceneSingleton<WeaponManager>.Instance.primaryWeaponController as PoisonBombController;
                if (controller == null)
                    return;

                controller.AddPoisonTarget(target);
            }
        }
    }

    public void Init(int damage, int bombId, string weaponId)
    {
        _damage = damage;
        _bombId = bombId;
        _weaponId = weaponId;
    }
}
