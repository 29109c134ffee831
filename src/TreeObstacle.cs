/*
 * A destructible tutorial obstacle. While alive it keeps its removable collider and physics body
 * on, and hits that land spawn an explosion and shake the camera. Dying disables both, and once
 * the death animation ends it asks the tutorial for its after-destroy dialogue.
 */
using UnityEngine;

public class TreeObstacle : BaseObject
{
    public GameObject removableColliderObject;

    private Animator m_Animator;
    private Rigidbody2D m_Rigidbody;

    public void SetToDied()
    {
        m_Animator.SetTrigger(MetaData.hashToDied);
        removableColliderObject.SetActive(false);
        m_Rigidbody.simulated = false;
    }

    protected override void Start()
    {
        base.Start();

        // Init also runs here, not only when the boss resets it, so the tree starts in its idle,
        // blocking state.
        Init();
    }

    protected override void Awake()
    {
        base.Awake();

        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody2D>();
    }


    public override void Init()
    {
        base.Init();

        m_Animator.SetTrigger(MetaData.hashForceIdle);
        removableColliderObject.SetActive(true);
        m_Rigidbody.simulated = true;
    }

    public override bool OnHit(HitInfo info)
    {
        bool isHit = base.OnHit(info);
        // Effects play only when the base class reports that the hit landed.
        if (isHit)
        {
            ExplosionManager.Instance.StartHitExplosion(info.position);
            CameraManager.Instance.Shake(0.4f, 0.8f, 0.017f, true);
        }

        return isHit;
    }

    protected override void StartDie()
    {
        m_Animator.SetTrigger(MetaData.Destroy);
        removableColliderObject.SetActive(false);
        m_Rigidbody.simulated = false;
    }

    public void OnFinishDie()
    {
        TutorialManager.Instance.AfterDestroyDialogue();
    }
}
