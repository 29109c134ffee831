/*
 * Forwards each parameterless call it receives to the method of the same name on the assigned
 * EnemyObject, and passes nothing else along. This lets code that can only reach this GameObject
 * drive the enemy's state handlers without holding a reference to the enemy itself.
 */
using UnityEngine;

public class AniEventDelegator2EnemyObject : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before any forwarder runs, because every method dereferences it without a
    /// null check.
    /// </summary>
    public EnemyObject target;

    public void OnFinishIdle()
    {
        target.OnFinishIdle();
    }

    public void OnFinishProvoke()
    {
        target.OnFinishProvoke();
    }

    public void OnFinishMove()
    {
        target.OnFinishMove();
    }

    /// <summary>
    /// Unlike the other forwarders this one is protected, so outside code can't call it directly
    /// and only subclasses can.
    /// </summary>
    protected void OnFinishBeforeAttack()
    {
        target.OnFinishBeforeAttack();
    }

    public void OnFinishAttack()
    {
        target.OnFinishAttack();
    }

    public void OnFinishAfterAttack()
    {
        target.OnFinishAfterAttack();
    }

    public void OnFinishBeforeAttack2()
    {
        target.OnFinishBeforeAttack2();
    }

    public void OnFinishAttack2()
    {
        target.OnFinishAttack2();
    }

    public void OnFinishAfterAttack2()
    {
        target.OnFinishAfterAttack2();
    }

    public void OnFinishAttack3()
    {
        target.OnFinishAttack3();
    }

    public void OnFinishHit()
    {
        target.OnFinishHit();
    }

    public void OnFinishDie()
    {
        target.OnFinishDie();
    }

    public void OnFinishSolid()
    {
        target.OnFinishSolid();
    }

    public void OnFinishAttack4()
    {
        target.OnFinishAttack4();
    }

    public void OnProvokeShake()
    {
        target.OnProvokeShake();
    }
}
