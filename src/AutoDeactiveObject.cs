/*
 * Deactivates its GameObject once deactiveDelay seconds of scaled time have passed since the last
 * enable. Each enable restarts the countdown.
 */
using UnityEngine;

public class AutoDeactiveObject : MonoBehaviour
{
    public float deactiveDelay = 2f;
    private float m_DeactiveDelay;

    void OnEnable()
    {
        m_DeactiveDelay = deactiveDelay;
    }

    void Update()
    {
        m_DeactiveDelay -= Time.deltaTime;
        if(m_DeactiveDelay < 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
