/*
 * Plays the hand animation for SetTheBomb. Both a correct press and a miss use the same Hit
 * trigger, and isFire records which of the two is playing so that the animation callbacks can
 * react differently.
 */
using UnityEngine;

public class SetTheBombHands : MonoBehaviour
{
    public SetTheBomb main;

    Animator m_Animator;
    bool isFire;

    void Awake()
    {
        m_Animator = gameObject.GetComponent<Animator>();
    }

    public void StartHit()
    {
        isFire = false;
        m_Animator.SetTrigger(MetaData.Hit);
    }

    public void StartNextLevel()
    {
        m_Animator.SetTrigger(MetaData.TRIGGER_NORMAL);
    }

    public void OnFinishFire()
    {
        // A miss plays the explosion sound and stays in the animation until OnFinishHit returns it
        // to normal and restarts the level.
        if (!isFire)
        {
            SoundManager.Instance.PlayEffect(main.bombExplosionClip);
            return;
        }

        // A correct press just returns to the normal animation without telling the game.
        m_Animator.SetTrigger(MetaData.TRIGGER_NORMAL);
    }

    public void OnFinishHit()
    {
        m_Animator.SetTrigger(MetaData.TRIGGER_NORMAL);
        main.OnFinishHit();
    }

    public void Fire()
    {
        isFire = true;
        m_Animator.SetTrigger(MetaData.Hit);
    }
}
