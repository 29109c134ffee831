/*
 * Runs one drum slot through the states Empty, Generating and Placed. SpawnDrum starts the spawn
 * animation, OnFinishSpawn marks the slot Placed and takes a drum from the pool, and OnHitDrum
 * launches that drum and empties the slot. canHit reports Placed so the owner knows when an attack
 * can fire.
 */
using UnityEngine;

public class DrumSpawner : ObjectPoolController
{
    public enum State
    {
        Empty,
        Generating,
        Placed,
    }

    public GameObject drumObject;
    public GameObject guideLineObject;
    public AudioClip refillDownClip;
    public AudioClip refillUpClip;

    public float drumSpeed = 4.0f;
    public float drumAngle = -70;

    private Drum m_Drum;
    private Animator m_Animator;
    private State m_State;

    public bool canHit
    {
        get { return m_State == State.Placed; }
    }

    protected override void Awake()
    {
        base.Awake();

        m_Animator = GetComponent<Animator>();
    }

    public override void Init()
    {
        base.Init();

        m_State = State.Empty;
        m_Drum = null;

        // Aligns the guide line with the launch angle that OnHitDrum uses, then hides it until
        // ActiveGuideLine shows it.
        guideLineObject.transform.rotation = Quaternion.Euler(0, 0, drumAngle);
        guideLineObject.SetActive(false);
    }

    public void OnFinishSpawn()
    {
        m_State = State.Placed;

        StartDrum();
    }

    public void StartDrum()
    {
        var drum = GetObject(drumObject.name);
        m_Drum = drum.GetComponent<Drum>();
        m_Drum.transform.position = transform.position;
    }

    public void ActiveGuideLine()
    {
        guideLineObject.SetActive(true);
    }

    public void OnHitDrum()
    {
        // StartDrum must have set m_Drum before this runs. A placed drum is launched only once,
        // because the slot leaves Placed here and a second call returns.
        if (!m_Drum.isActiveAndEnabled || m_State != State.Placed)
            return;

        m_State = State.Empty;
        m_Drum.Init(transform.position, drumAngle, drumSpeed);
    }

    public void DestoryDrum()
    {
        if (m_Drum != null && m_Drum.isActiveAndEnabled)
        {
            m_Drum.Destroy();
        }
    }

    public void ChangeToEmptyState()
    {
        m_State = State.Empty;
    }

    public void SpawnDrum(bool isForce = false)
    {
        if (!isForce)
        {
            // Unless forced, refuses while a spawn is underway or a drum is placed, or while the
            // previous drum is still alive.
            if (m_State != State.Empty || (m_Drum != null && !m_Drum.isDie))
                return;
        }

        m_State = State.Generating;
        m_Animator.SetTrigger(MetaData.hashDoOn);
        SoundManager.Instance.PlayEffect(refillDownClip);
    }

    public void OnRefillUpSound()
    {
        SoundManager.Instance.PlayEffect(refillUpClip);
    }
}
