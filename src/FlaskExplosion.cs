/*
 * Adds a ring of smaller follow-up explosions to a simple explosion. SetSmallExplosion stores the
 * count, radius and damage rate, then OnSmallExplosion spawns the explosions evenly around this
 * position and shakes the camera.
 */
using UnityEngine;

public class FlaskExplosion : SimpleExplosion
{
    public GameObject smallExplosionObject;

    int m_ExplosionCount;
    float m_ExplosionRange;
    float m_SecondExplosionDamageRate;

    public void SetSmallExplosion(float secondExplosionDamageRate, int explosionCount, float explosionRange)
    {
        this.m_ExplosionCount = explosionCount;
        this.m_ExplosionRange = explosionRange;
        this.m_SecondExplosionDamageRate = secondExplosionDamageRate;
    }

    public void OnSmallExplosion()
    {
        // This is the angle step. The ring starts straight below the centre at -π/2; with a count
        // of 4 the explosions go below, right, above, then left.
        float rad = (Mathf.PI * 2) / m_ExplosionCount;

        Vector3 pos = Vector3.zero;
        float startRad = -(Mathf.PI * 0.5f);

        // All explosions of one ring share a single new bomb id.
        ++WeaponManager.primaryBombId;
        int bombId = WeaponManager.primaryBombId;

        for (int i = 0; i < m_ExplosionCount; i++)
        {
            pos.x = Mathf.Cos(startRad) * m_ExplosionRange;
            pos.y = Mathf.Sin(startRad) * m_ExplosionRange;

            SimpleExplosion explosion = SceneSingleton<ExplosionManager>.Instance.StartExplosion(
                smallExplosionObject.name, transform.position + pos).GetComponent<SimpleExplosion>();

            // Each small explosion gets a scaled share of this explosion's damage. For example,
            // _damage 100 and a rate of 0.3 give 30 each.
            explosion.Init(Mathf.RoundToInt(_damage * m_SecondExplosionDamageRate), bombId, _weaponId);

            startRad += rad;
        }

        SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.2f, 0.017f, true);
    }
}
