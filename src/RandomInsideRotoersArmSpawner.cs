/*
 * Spawns arm objects from a pool at random points around a target transform, either all at once or
 * spread over time with Invoke. Init must run first, because it supplies the target. An optional
 * bounds box clamps the spawn points.
 */
using UnityEngine;

public class RandomInsideRotoersArmSpawner : MonoBehaviour
{
    public Rotoers rotoers;
    public GameObject rotoersAarmObject;
    public ObjectPool objectPool;
    public Bounds boundsLimit;

    private Transform attackTransform;

    private int randomAttackCount = 7;
    private float attackRandomRadius = 2f;
    private float attackInterval = 0.2f;

    public void Init(Transform attackTransform, int newCount, float radius, float interval)
    {
        // Clears every pending Invoke on this component, so a previous timed volley cannot keep
        // firing with the new settings.
        CancelInvoke();
        this.attackTransform = attackTransform;
        this.randomAttackCount = newCount;
        this.attackRandomRadius = radius;
        this.attackInterval = interval;
    }

    public void AttackOneShot()
    {
        for (int i = 0; i < randomAttackCount; i++)
        {
            StartAttack();
        }
    }

    public void AttackWithInterval()
    {
        for (int i = 0; i < randomAttackCount; i++)
        {
            if (i == 0)
            {
                StartAttack();
            }
            else
            {
                // Delay grows with i; with 7 arms and 0.2 s, spawns land at 0, 0.2, 0.4 up to 1.2
                // s.
                Invoke("StartAttack", i * attackInterval);
            }
        }
    }

    public void StopAttack()
    {
        // Only cancels arms still waiting; ones already spawned are untouched.
        CancelInvoke();
    }

    private void OnDrawGizmosSelected()
    {
        // A zero-sized box means no limit, the same test StartAttack uses.
        if (boundsLimit.size.x > 0 || boundsLimit.size.y > 0)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(boundsLimit.center, boundsLimit.size);
        }
    }

    private void StartAttack()
    {
        // insideUnitCircle keeps z at zero, so the offset lies in the XY plane only.
        var spawnPosition = this.attackTransform.position + (Vector3)(Random.insideUnitCircle * attackRandomRadius);
        if (boundsLimit.size.x > 0 || boundsLimit.size.y > 0)
        {
            // When clamped, z is also forced to 0 rather than kept from the target.
            spawnPosition = new Vector3(Mathf.Clamp(spawnPosition.x, boundsLimit.min.x, boundsLimit.max.x), Mathf.Clamp(spawnPosition.y, boundsLimit.min.y, boundsLimit.max.y), 0f);
        }

        // The pool is keyed by the prefab's object name.
        GameObject instObject = objectPool.GetObjectForType(rotoersAarmObject.name, spawnPosition);
        RotoersArm rotoersArm = instObject.GetComponent<RotoersArm>();
        rotoersArm.SetAttack(rotoers, MovingObject.State.Attack);
    }
}
