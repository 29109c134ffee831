/*
 * Sweeps a spiral emitter back and forth: StartFire sets a window angleRange wide centred on
 * angle, and Fire reverses angleSpeed once initAngle reaches either edge.
 */
using UnityEngine;

public class LoopSpiralProjectiles : SpiralProjectiles
{
    public float angleRange;
    float min, max;

    public LoopSpiralProjectiles() {

    }

    public override void StartFire ()
    {
        min = angle - angleRange * 0.5f;
        max = angle + angleRange * 0.5f;
        base.StartFire ();
    }

    protected override void Fire ()
    {
        if((angleSpeed < 0f && initAngle <= min) || (angleSpeed > 0f && initAngle >= max)) {
            angleSpeed = -angleSpeed;
        }

        base.Fire ();
    }
}
