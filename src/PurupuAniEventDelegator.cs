using UnityEngine;

/// <summary>
/// Receives animation events on the animator's object and forwards them to the boss.
/// </summary>
public class PurupuAniEventDelegator : MonoBehaviour
{
    public Purupu purupu;

    /// <summary>
    /// 도발 시, 폭발 이펙트 on/off
    /// </summary>
    /// <param name="kind">0 : off, 1 : 폭발 효과 연출에 따른 플레이어 카메라 흔들림, 2 : 지속 데미지 카메라 흔들림</param>
    public void ProvokeEffect(int kind)
    {
        // Same kinds as Purupu.ProvokeEffect: 0 turns off, 1 and 2 shake the camera.
        purupu.ProvokeEffect(kind);
    }

    /// <summary>
    /// Attack2에서 발생한 불기둥 이펙트 on/off
    /// </summary>
    /// <param name="kind">0 : on, 1 : off</param>
    public void CoustomEvent1(int kind)
    {
        // Kind 0 turns pillars on, any other value turns them off.
        purupu.CoustomEvent1(kind);
    }

    /// <summary>
    /// 애니메이션에서 발생하는 효과음 재생
    /// </summary>
    /// <param name="kind">0 : attack2 screaming, 1 : after attack sound, 2 : attack sound</param>
    public void CoustomEvent2(int kind)
    {
        purupu.CoustomEvent2(kind);
    }

    public void FireProjectile2(int index)
    {
        // Ignored outside the Normal phase.
        purupu.FireProjectile2(index);
    }

    public void FireProjectile1(int index)
    {
        // Ignored outside the Damaged phase; one event fires the whole spread.
        purupu.FireProjectile1(index);
    }
}
