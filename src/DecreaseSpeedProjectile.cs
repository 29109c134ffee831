/*
 * Slows a moving projectile by decreaseSpeed units per second after each movement step, never
 * going below minSpeed.
 */
using UnityEngine;

public class DecreaseSpeedProjectile : Projectile
{
    public float decreaseSpeed = 0.1f;
    public float minSpeed = 2.0f;

    protected override void Update()
    {
        if (isEnableMove == false) return;
        base.Update();

        // A projectile that starts at or below minSpeed keeps its speed.
        if (speed > minSpeed)
        {
            speed -= decreaseSpeed * UnityEngine.Time.deltaTime;
            if (speed < minSpeed)
            {
                speed = minSpeed;
            }
        }
    }
}
