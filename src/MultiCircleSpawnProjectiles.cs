/*
 * Spawns rings of stationary, invincible projectiles centred on the world origin, one ring per
 * distanceArray entry. Init must supply the arrays before Fire. Fire starts a coroutine that lays
 * the rings out over time and plays a sound per ring. Reset, also called on disable, stops every
 * coroutine, including pending sound delays.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class MultiCircleSpawnProjectiles : MonoBehaviour
{
    public AudioClip[] spawnClipArray;

    public float soundDelay = 0.4f;

    public GameObject nameObject;

    public GameObject firstLineNameObject;

    private ProjectileController projectileController;

    private Transform attackTransform;

    private float[] distanceArray;

    private int[] spawnCountArray;

    private float[] intervalArray;

    private void Awake()
    {
        this.projectileController = base.GetComponent<ProjectileController>();
    }

    private void OnDisable()
    {
        this.Reset();
    }

    private IEnumerator SpawnProjectiles()
    {
        int i = 0;
        while(i < this.distanceArray.Length) {
            // Rings 0 and 1 spawn in the same frame; waits start at ring 2, so only intervalArray
            // entries from index 2 on are read.
            if(i > 1) {
                yield return new WaitForSeconds(this.intervalArray[i]);
            }
            // The first ring's sound plays at once from spawnClipArray[0]; later rings play their
            // own clip soundDelay seconds later, and only if the array has a clip at that index.
            if(i == 0) {
                if(this.spawnClipArray.Length > 0) {
                    SoundManager.Instance.PlayEffect(this.spawnClipArray[i]);
                }
            } else if(this.spawnClipArray.Length > i) {
                base.StartCoroutine(this.PlaySpawnSound(this.spawnClipArray[i]));
            }
            // All three arrays are indexed by the same i, so spawnCountArray and intervalArray
            // must be at least as long as distanceArray.
            this.MakeSpanProjectile(this.distanceArray[i], this.spawnCountArray[i], i == 0);
            i++;
        }
        yield break;
    }

    private IEnumerator PlaySpawnSound(AudioClip clip)
    {
        yield return new WaitForSeconds(this.soundDelay);
        SoundManager.Instance.PlayEffect(clip);
        yield break;
    }

    private void MakeSpanProjectile(float distance, int count, bool isFirstLine)
    {
        Vector3 vector = Vector3.zero;
        for(int i = 0; i < count; i++) {
            // Example: count 4 gives angles 0, π/2, π and 3π/2; with distance 2 the points are
            // (2,0), (0,2), (-2,0) and (0,-2). A count of 0 spawns nothing.
            float angleRadian = 6.28318548f / (float)count * (float)i;
            vector.x = Mathf.Cos(angleRadian) * distance;
            vector.y = Mathf.Sin(angleRadian) * distance;
            if(isFirstLine) {
                // The first ring uses its own pool entry; zero speed and rotation leave every
                // projectile fixed where it is placed.
                this.projectileController.StartProjectile(this.firstLineNameObject.name, vector, 0f, 0f, 0f, true, 0f, false, false);
            } else {
                this.projectileController.StartProjectile(this.nameObject.name, vector, 0f, 0f, 0f, true, 0f, false, false);
            }
        }
    }

    public void Init(Transform attackTransform, float[] distanceArray, int[] spawnCountArray, float[] intervalArray)
    {
        this.attackTransform = attackTransform;
        this.distanceArray = distanceArray;
        this.spawnCountArray = spawnCountArray;
        this.intervalArray = intervalArray;
    }

    public void Fire()
    {
        // attackTransform is used only as the sign that Init has run.
        if(this.attackTransform == null) {
            Debug.LogError("MultiCircleSpawnProjectiles is not Initiallized");
            return;
        }
        base.StartCoroutine(this.SpawnProjectiles());
    }

    public void Reset()
    {
        base.StopAllCoroutines();
    }
}
