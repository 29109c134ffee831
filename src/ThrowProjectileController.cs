/*
 * Takes a ThrowProjectile object by its prefab's name and launches it. The same object's
 * ThrowProjectileExplosion.StartExplosion is wired in as the landing callback.
 */
using UnityEngine;

public class ThrowProjectileController : ObjectPoolController
{
    public GameObject throwProjectileObject;

    public ThrowProjectile StartThrow(float speedRate, Vector3 startPosition, Vector3 targetPosition, float startHeight, float heightPerDistance, float minDistance)
    {
        GameObject obj = GetObject(throwProjectileObject.name);

        ThrowProjectile throwProjectile = obj.GetComponent<ThrowProjectile>();
        // This overload writes startHeight, heightPerDistance and minDistance onto the component,
        // where they stay after this throw ends.
        throwProjectile.Init(
            new System.Action(obj.GetComponent<ThrowProjectileExplosion>().StartExplosion),
            speedRate,
            startPosition,
            targetPosition,
            startHeight, heightPerDistance, minDistance);
        return throwProjectile;
    }

    /// <summary>
    /// ÍPÅÁLjÅíÓÕL­ËÅÎ
    /// </summary>
    /// <param name="speedRate">¬xÌ±</param>
    /// <param name="startPosition">Kx8â_</param>
    /// <param name="targetPosition">ÚBQnÇñ</param>
    /// <returns>UŽÊÃ¬ÎlÅ·</returns>
    public ThrowProjectile StartThrow(float speedRate, Vector3 startPosition, Vector3 targetPosition)
    {
        // This overload uses whatever startHeight, heightPerDistance and minDistance the component
        // already holds.
        GameObject obj = GetObject(throwProjectileObject.name);

        ThrowProjectile throwProjectile = obj.GetComponent<ThrowProjectile>();
        throwProjectile.Init(
            new System.Action(obj.GetComponent<ThrowProjectileExplosion>().StartExplosion),
            speedRate,
            startPosition,
            targetPosition
        );
        return throwProjectile;
    }
}
