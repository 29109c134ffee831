/*
 * Starts the sibling Animator's layer 0 at a random normalized time between randomStartMinRate and
 * randomStartMaxRate. The two flags choose whether this happens on every enable, once at Start, or
 * both.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationRandomStartUtil : MonoBehaviour
{
    public float randomStartMinRate;
    public float randomStartMaxRate = 1f;
    public bool onEnableTrigger = true;
    public bool onStartTrigger = false;
    private Animator m_Animator;

    void Awake()
    {
        m_Animator = GetComponent<Animator>();
        if (m_Animator == null)
        {
            Debug.LogError("m_Animator is Null");
        }
    }

    void OnEnable()
    {
        if (onEnableTrigger)
        {
            SetRandomStart();
        }
    }

    void Start()
    {
        OnStart();
    }

    void OnStart()
    {
        if (onStartTrigger)
        {
            SetRandomStart();
        }
    }

    private void SetRandomStart()
    {
        // The float overload of Random.Range includes both ends, so the defaults give a start
        // anywhere from 0 to 1 of the first cycle.
        m_Animator.Play(0, 0, Random.Range(randomStartMinRate, randomStartMaxRate));
    }

}
