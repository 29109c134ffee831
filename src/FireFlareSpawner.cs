/*
 * Spawns a pooled fire flare at the target's position, looked up by the prefab's name.
 */
using UnityEngine;

public class FireFlareSpawner : MonoBehaviour
{
    public ObjectPool objectPool;
    public GameObject firePlareObject;

    public void MakePlare(Transform target)
    {
        objectPool.GetObjectForType(firePlareObject.name, target.position);
    }
}
