using UnityEngine;

public class DecreaseSpeedProjectile : Projectile
{
    public float decreaseSpeed = 0.1f;
    public float minSpeed = 2.0f;

    /// <summary>
    /// Slows the projectile each frame by decreaseSpeed per second until it reaches minSpeed; it
    /// never speeds up.
    /// </summary>
    protected override void Update()
    {
        if (IsStart == false) return;
        base.Update();

        if (m_Speed > minSpeed)
        {
            m_Speed -= decreaseSpeed * UnityEngine.Time.deltaTime;
            // Clamp so a large frame step cannot take the speed below the minimum.
            if (m_Speed < minSpeed)
            {
                m_Speed = minSpeed;
            }
        }
    }
}
