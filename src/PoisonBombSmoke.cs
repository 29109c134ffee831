/// <summary>
/// Runs a poison cloud. Init places it and sets its particles to loop, and Update counts the
/// lifetime down, then switches looping off. Any active collider that enters the trigger and has a
/// BaseObject in its parents is passed to the current primary weapon, but only when that weapon is
/// a PoisonBombController.
/// </summary>
public class PoisonBombSmoke : UnityEngine.MonoBehaviour
{
    private float leftLifeTime;
    private bool isInit;
    public UnityEngine.ParticleSystem poisonParticleSystem;
    public void Init(float lifeTime, UnityEngine.Vector3 position)
    {
        leftLifeTime = lifeTime;
        this.transform.position = position;
        this.poisonParticleSystem.loop = true;
        this.isInit = true;
    }
    private void Update()
    {
        // Before Init runs, leftLifeTime has not been set, so nothing counts down.
        if (!isInit)
        {
            return;
        }
        leftLifeTime -= UnityEngine.Time.deltaTime;
        if (leftLifeTime < 0.0f)
        {
            // With loop off, the particle system ends after its current cycle instead of stopping
            // at once. Clearing isInit halts the countdown until the next Init.
            poisonParticleSystem.loop = false;
            isInit = false;
        }
    }
    private void OnTriggerEnter2D(UnityEngine.Collider2D other)
    {
        if (other.isActiveAndEnabled == true)
        {
            BaseObject enemy = other.GetComponentInParent<BaseObject>();
            if (enemy != null)
            {
                PoisonBombController poisonBombController = SceneSingleton<WeaponManager>.Instance.primaryWeaponController as PoisonBombController;
                if (poisonBombController == null)
                {
                    return;
                }
                poisonBombController.AddPoisonTarget(enemy);
            }
        }
    }
}
