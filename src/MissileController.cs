/*
 * Launches missiles from the sibling ProjectileController pool entry named after nameObject. Each
 * missile gets a start angle jittered around startAngleDegree, plus this component's turn rate and
 * climb height.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class MissileController : MonoBehaviour
{
    public int randomAngleGap = 15;

    public float speed = 12f;

    public float roatationSpeed = 0.05f;

    public float heightDistance = 0.5f;

    public GameObject nameObject;

    private ProjectileController projectileController;

    public int startAngleDegree;

    public void SetValue(int startAngle)
    {
        this.startAngleDegree = startAngle;
    }

    private void Awake()
    {
        this.projectileController = base.GetComponent<ProjectileController>();
    }

    public void Fire(Vector3 position, Transform targetTransform, float speed = 0f)
    {
        // A speed of 0, the default, means the speed field is used.
        if(speed == 0f) {
            speed = this.speed;
        }
        // Integer Random.Range excludes its upper bound: startAngleDegree 90 with gap 15 yields 75
        // to 104.
        int startAngleDgree = UnityEngine.Random.Range(this.startAngleDegree - this.randomAngleGap, this.startAngleDegree + this.randomAngleGap);
        this.projectileController.StartMissile(this.nameObject.name, position, targetTransform, speed, startAngleDgree, this.roatationSpeed, this.heightDistance);
    }

    public void RemoveAllMissile()
    {
        this.projectileController.Init();
    }
}
