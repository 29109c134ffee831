/*
 * Moves a projectile that reflects off the stage's map bounds. Each frame, before the base
 * projectile moves it, its position is checked against those bounds. When it has crossed an edge
 * while still heading outward, that axis of forward is flipped, the body is re-aimed and a bounce
 * is counted, and the limit-th bounce starts its death.
 */
using UnityEngine;

public class SmileyBounceBullet : Projectile
{

    public AudioClip boundClip;

    private Bounds mapBounds;
    private int currentBounceCount;
    /// <summary>
    /// Defaults to 3 bounces, and SetBounceCount replaces it; PostInit resets only the running
    /// count, so a limit set earlier survives re-initialisation.
    /// </summary>
    private int limitBounceCount = 3;

    void IncreaseBounceCount()
    {
        SoundManager.Instance.PlayEffect(boundClip);
        currentBounceCount++;

        if (currentBounceCount >= limitBounceCount)
        {
            StartDie();
        }
    }

    public override void PostInit()
    {
        base.PostInit();

        mapBounds = SceneSingleton<StageManager>.Instance.mapBounds;
        currentBounceCount = 0;
    }

    public void SetBounceCount(int value)
    {
        limitBounceCount = value;
    }

    protected override void Update()
    {
        if (!isEnableMove)
        {
            return;
        }

        // The sign of forward is tested along with the position, so a bullet still outside but
        // already heading back in is not flipped again. Because of the else-if, at most one axis
        // reflects per frame, with x checked first.
        if (forward.x < 0 && mapBounds.min.x > transform.position.x
        || forward.x > 0 && mapBounds.max.x < transform.position.x)
        {
            IncreaseBounceCount();
            // 반사
            forward.x = -forward.x;
            bodyTransform.rotation = Quaternion.AngleAxis(Utils.DirectionToAngle(forward) + 90, Vector3.forward); // 총알 방향 조정
        }
        else if (forward.y < 0 && mapBounds.min.y > transform.position.y
        || forward.y > 0 && mapBounds.max.y < transform.position.y)
        {
            IncreaseBounceCount();
            // 반사
            forward.y = -forward.y;
            bodyTransform.rotation = Quaternion.AngleAxis(Utils.DirectionToAngle(forward) + 90, Vector3.forward); // 총알 방향 조정
        }

        base.Update();
    }
}
