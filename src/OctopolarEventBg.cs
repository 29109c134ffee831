/*
 * Stores a completion callback for the boss's event background and invokes it when
 * OnFinishAnimation is called; a null callback makes that call do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class OctopolarEventBg : MonoBehaviour {

    public delegate void OnCallbackEvent();
    private OnCallbackEvent m_EventSceneComplete;

    public AudioClip yellClip;
    public void Init(OnCallbackEvent callbackFunc= null)
    {
       
       

        m_EventSceneComplete = callbackFunc;

    }
    public void OnFinishAnimation()
    {
        if (m_EventSceneComplete != null)
            m_EventSceneComplete();
    }
}
