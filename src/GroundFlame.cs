/*
 * Each Init places a ground flame and schedules its wash animation at a random time under
 * maxLifeTime; OnDeactive hides the object.
 */
using System;
using UnityEngine;

public class GroundFlame : MonoBehaviour {
    public float maxLifeTime = 3f;

    private Animator m_Animator;

    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    public void Init(Vector3 position)
    {
        // Clears any earlier scheduled disappearance before scheduling a new one.
        CancelInvoke();
        Invoke("Disappear", UnityEngine.Random.Range(0f, maxLifeTime));
        transform.position = position;
    }

    private void Disappear()
    {
        m_Animator.SetTrigger(MetaData.wash);
    }
}
