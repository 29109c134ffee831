/*
 * A planted claymore. It shows its guide line, waits a fixed 2.4 seconds, explodes through the
 * ExplosionManager and then deactivates itself. Init has to run on each reuse from the pool: it
 * cancels any pending countdown, stores the damage, resets the sorting order and starts the
 * countdown again.
 */
using System.Collections;
using UnityEngine;

public class Claymore : PrimaryWeaponObject
{
    public Transform explosionTransform;
    public GameObject guideLineObject;
    public GameObject claymoreExplosionPrefab;

    private SortingOrderOnce m_SortingOrderOnce;
    private const float k_FireDelay = 2.4f;

    protected override void Awake()
    {
        m_SortingOrderOnce = GetComponent<SortingOrderOnce>();
    }

    private void StartExplosion()
    {
        // Every explosion gets a new primary bomb id, so all hits from one blast share that id.
        WeaponManager.primaryBombId++;
        GameObject trapPrefab = SceneSingleton<ExplosionManager>.Instance.StartExplosion(claymoreExplosionPrefab.name, explosionTransform.position);
        BigCircleExplosion trap = trapPrefab.GetComponent<BigCircleExplosion>();
        trap.Init(m_Damage, WeaponManager.primaryBombId, m_WeaponId);

        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(explosionTransform.position, 1);
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f, 0.017f);

        PlayExplosionSound();
    }

    protected override void StartDie()
    {
        base.StartDie();

        StartExplosion();
        OnDeactive();
    }

    public void Init(int newDamage, string weaponId)
    {
        // Stops any countdown left from the object's earlier use so a reused claymore does not
        // explode early.
        StopAllCoroutines();

        m_Damage = newDamage;
        Init(weaponId);
        m_SortingOrderOnce.Reset();

        StartCoroutine(StartFire());
    }

    private IEnumerator StartFire()
    {
        guideLineObject.SetActive(true);
        yield return new WaitForSeconds(k_FireDelay);

        StartDie();
    }
}
