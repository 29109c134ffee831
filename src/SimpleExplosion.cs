/*
 * Hits any collider with a BaseObject in its parents once per trigger entry, using the values from
 * Init.
 */
using UnityEngine;
public class SimpleExplosion : MonoBehaviour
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
            target.OnHit(new HitInfo(_damage, transform.position, Vector3.zero, 2.0f, _bombId, _weaponId, false));
        }
    }

    /// <summary>
    /// Call before any trigger contact, or hits carry zero damage and a null weapon id.
    /// </summary>
    public void Init(int damage, int bombId, string weaponId)
    {
        _damage = damage;
        _bombId = bombId;
        _weaponId = weaponId;
    }
}
