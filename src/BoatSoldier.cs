/*
 * Variant of the jet-ski soldier that fires from two muzzles at once and drives a splash animation
 * instead of scaling a splash transform. Each burst round fires a fan of four projectiles, and the
 * animation's playback speed follows the same mapping of movement speed that sets the wave scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BoatSoldier : JetSkiSoldier
{
    public GameObject jetSkiFireEffect2Object;
    public Animator jetSkiSplashAnimator;

    const float k_SplashAnimationMinSpeed = 0.5f;
    const float k_SplashAnimationMaxSpeed = 2.0f;

    public float projectileOutsideAngle = 10;
    public float projectileInsideAngle = 20;

    protected override IEnumerator FireBullet()
    {
        for (int i = 0; i < bulletCount; i++)
        {
            jetSkiFireEffectObject.SetActive(true);
            jetSkiFireEffect2Object.SetActive(true);
            // With the defaults 10 and 20, one round fires at −100 and −70 from the first muzzle
            // and at −110 and −80 from the second.
            m_ShootingMapEnemyController.StartProjectile(bulletPrefab.name, jetSkiFireEffectObject.transform, -90 - projectileOutsideAngle, bulletSpeed);
            m_ShootingMapEnemyController.StartProjectile(bulletPrefab.name, jetSkiFireEffectObject.transform, -90 + projectileInsideAngle, bulletSpeed);
            m_ShootingMapEnemyController.StartProjectile(bulletPrefab.name, jetSkiFireEffect2Object.transform, -90 - projectileInsideAngle, bulletSpeed);
            m_ShootingMapEnemyController.StartProjectile(bulletPrefab.name, jetSkiFireEffect2Object.transform, -90 + projectileOutsideAngle, bulletSpeed);
            yield return new WaitForSeconds(bulletInterval);
        }
    }

    protected override void UpdateSplashScale()
    {
        jetSkiWaveTransform.localScale = new Vector3(jetSkiWaveTransform.localScale.x,
                                                     Utils.MapInterval(-m_MoveSpeed, SceneSingleton<StageManager>.Instance.shootingMapSpeed, 0, k_MinWave, 1.0f),
                                                     jetSkiWaveTransform.localScale.z);
        // The animator speed is mapped from the same input as the wave scale, with 0.5 and 2.0 as
        // the output bounds.
        jetSkiSplashAnimator.speed = Utils.MapInterval(-m_MoveSpeed, SceneSingleton<StageManager>.Instance.shootingMapSpeed, 0,
                                                                                                               k_SplashAnimationMinSpeed, k_SplashAnimationMaxSpeed);
    }
}
