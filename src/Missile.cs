/*
 * Flies a pooled homing missile. Init places and turns it, then sets a climb goal heightDistance
 * above the higher of its start and the target. Update moves it along its local up axis each
 * frame. Once it rises past that goal, it keeps turning toward the target with a growing Slerp
 * factor and explodes when it falls to or below the target's y. StartExplosion spawns the
 * explosion, plays a sound, shakes the camera, hides the image and halts all further updates.
 */
using System;
using UnityEngine;

public class Missile : MonoBehaviour
{
    public AudioClip[] explosionClipArray;

    public float followingTime = 1.0f;

    public GameObject missileImageObject;

    public ParticleSystem particle;

    protected Transform targetTransform;

    protected Quaternion rot;

    protected Vector3 targetPos;

    protected float rotationSpeed;

    protected float speed;

    protected float goalY;

    protected float _change;

    protected float currentTime;

    protected bool isEndExplotion;

    private readonly Vector3 stickBombScale = new Vector3(5f, 5f, 1f);

    public void Init(Vector3 position, Transform targetTransform, float speed, int startAngleDgree, float rotationSpeed, float heightDistance)
    {
        base.transform.position = position;
        base.transform.Rotate(Vector3.forward, startAngleDgree);
        this.particle.loop = true;
        this.isEndExplotion = false;
        this.missileImageObject.SetActive(true);
        this.speed = speed;
        this.rotationSpeed = rotationSpeed;
        this._change = 0f;
        this.targetTransform = targetTransform;
        this.currentTime = 0f;
        this.targetPos = targetTransform.position;
        // Example: target y 2, missile y -1, heightDistance 0.5 gives goalY 2.5, so the missile
        // must climb past 2.5 before homing starts.
        this.goalY = Mathf.Max(targetTransform.position.y, base.transform.position.y) + heightDistance;
        base.transform.rotation = Quaternion.AngleAxis(startAngleDgree, Vector3.forward);
        this.PostInit(heightDistance);
    }

    protected virtual void PostInit(float heightDistance)
    {
    }

    protected virtual void Update()
    {
        // After the explosion the missile stops moving; turning particle looping off lets the
        // trail finish instead of repeating.
        if(this.isEndExplotion) {
            return;
        }

        base.transform.Translate(0f, this.speed * Time.deltaTime, 0f);
        if(this.goalY < base.transform.position.y) {
            // The target's position is re-read only during the first followingTime seconds of
            // homing; after that the missile steers at the last sampled point.
            if(this.currentTime < this.followingTime) {
                this.currentTime += Time.deltaTime;
                this.targetPos = this.targetTransform.position;
            }
            if(base.transform.position.y <= this.targetPos.y) {
                this.StartExplosion();
                return;
            }
            // _change grows by rotationSpeed per second and is used as the Slerp factor, which
            // clamps at 1; with rotationSpeed 0.05 it takes 20 seconds to reach a full snap to the
            // target direction.
            this._change += Time.deltaTime * this.rotationSpeed;
            // Pushing goalY to float.MinValue keeps this branch running on every later frame, even
            // after the missile dips back below the first goal.
            this.goalY = float.MinValue;
            this.rot = Quaternion.LookRotation(base.transform.position - this.targetPos, Vector3.forward);
            this.rot.x = 0f;
            this.rot.y = 0f;
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.rot, this._change);
        }
    }

    protected void StartExplosion()
    {
        GameObject gameObject = SceneSingleton<ExplosionManager>.Instance.StartStickBombExplosion(base.transform.position);
        if(this.explosionClipArray.Length > 0) {
            SoundManager.Instance.PlayEffectNoOverlap(this.explosionClipArray[global::UnityEngine.Random.Range(0, this.explosionClipArray.Length)], 0.1f);
        }
        gameObject.transform.localScale = this.stickBombScale;
        SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.5f, 0.017f, true);
        this.missileImageObject.SetActive(false);
        this.isEndExplotion = true;
        this.particle.loop = false;
    }
}
