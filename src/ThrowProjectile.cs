/*
 * Moves a thrown object in a straight line toward a target while lifting a child projectile along
 * a sine-shaped arc, then calls an arrival callback when the arc comes back down. Init places the
 * object and measures the throw. Update advances the root each frame and sets the child's height
 * from the fraction of the distance covered.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ThrowProjectileExplosion))]
public class ThrowProjectile : MonoBehaviour {
    public GameObject projectile;

    public float startHeight = 1.3f;
    public float heightPerDistance = 0.2f;
    public float minDistance = 0.3f;

    private System.Action arrivalTarget;

    private readonly float pathRate = 0.5f;
    private readonly float offset = 0.25f;
    private readonly float heightScale = 2.0f;
    private readonly float rangeScale = 1.0f;
    private readonly float sinResult = Mathf.Sin(Mathf.PI * 0.25f);

    private Vector3 target;
    private Vector3 direction;
    private Vector3 result;
    private bool isActive;
    private float speed;
    private float heightScaleValue;
    private float heightOffset;
    private float distance;

    public void Init(System.Action arrivalTarget, float speedRate, Vector3 startPosition, Vector3 targetPosition, float startHeight, float heightPerDistance, float minDistance)
    {
        this.startHeight = startHeight;
        this.heightPerDistance = heightPerDistance;
        this.minDistance = minDistance;

        Init(arrivalTarget, speedRate, startPosition, targetPosition);
    }

    public void Init(System.Action arrivalTarget, float speedRate, Vector3 startPosition, Vector3 targetPosition)
    {
        // The root is lowered by startHeight, and Update raises the child by the same amount at
        // the start, so the projectile first appears at startPosition.
        startPosition.y -= this.startHeight;
        this.transform.position = startPosition;

        this.target = targetPosition;
        this.arrivalTarget = arrivalTarget;
        CalculateDistance(speedRate);
        result = Vector3.zero;
        isActive = true;
    }

    private void CalculateDistance(float speedRate)
    {
        direction = target - this.transform.position;

        if (direction.magnitude < this.minDistance)
        {
            direction.Normalize();
            direction *= minDistance;
        }

        distance = direction.magnitude;
        // Speed scales with distance, so every throw takes 1 / speedRate seconds; speedRate 2
        // lands in half a second at any range.
        speed = distance * speedRate;
        direction.Normalize();

        heightOffset = 0.0f;
        heightScaleValue = Mathf.Max(rangeScale, distance * heightPerDistance);
    }

    private void HitToTarget()
    {
        isActive = false;
        arrivalTarget();
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isActive == false)
        {
            return;
        }

        transform.Translate(direction * (speed * Time.deltaTime));

        var t = heightOffset / distance;

        // At t 0 the sine term equals sinResult and the height is startHeight. At t 1 it equals
        // sinResult again and the height is 0, with the peak in between. Distance 10 with
        // heightPerDistance 0.2 sets heightScaleValue to 2.
        result.y = (Mathf.Sin((t * pathRate + offset) * Mathf.PI) - sinResult) * heightScale * heightScaleValue;
        result.y += startHeight * (rangeScale - t);

        this.projectile.transform.localPosition = result;

        heightOffset += speed * Time.deltaTime;

        if (result.y <= 0.0f)
        {
            HitToTarget();
        }
    }
}
