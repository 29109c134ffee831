using UnityEngine;

public class LoopSpiralProjectiles : SpiralProjectiles
{
    public float angleRange;
    float min, max;

    public LoopSpiralProjectiles() {

    }

    public override void StartFire ()
    {
        // The sweep window is centred on the start angle, so an angleRange of 90 around 0 gives
        // min -45 and max 45.
        min = startAngleDegree - angleRange * 0.5f;
        max = startAngleDegree + angleRange * 0.5f;
        base.StartFire ();
    }

    protected override void Fire ()
    {
        // Reversal only happens while moving toward the bound that was passed, so an angle left
        // past the bound for a frame does not flip back and forth.
        if((rotationAccelerate < 0f && currentAngleDegree <= min) || (rotationAccelerate > 0f && currentAngleDegree >= max)) {
            rotationAccelerate = -rotationAccelerate;
        }

        base.Fire ();
    }
}
