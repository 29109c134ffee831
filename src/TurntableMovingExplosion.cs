/*
 * Makes each trail step alternate between two named explosions, building on the moving explosion
 * base.
 */
using UnityEngine;

public class TurntableMovingExplosion : MovingExplosion
{
    public GameObject trailExplosionPurplePrefab;
    public GameObject trailExplosionSkyPrefab;

    int _changeExplosionCounter;

    protected override void StartExplosion()
    {
        // Incremented first, so step 1 uses sky and step 2 purple. It is never reset, so the
        // alternation continues across reuse.
        _changeExplosionCounter++;
        if (_changeExplosionCounter % 2 == 0)
        {
            SceneSingleton<ExplosionManager>.Instance.StartExplosion(trailExplosionPurplePrefab.name, transform.position);
        }
        else
        {
            SceneSingleton<ExplosionManager>.Instance.StartExplosion(trailExplosionSkyPrefab.name, transform.position);
        }
    }
}
