/*
 * Drives one animated event scene: it plays its music and effects, and pauses its own animator at
 * dialogue points until the control panel sets speed back to 1 and fires the Next trigger. Init
 * must run first, because it fetches the Animator and stores the panel that every other method
 * uses.
 */
using UnityEngine;

public class EventScene : MonoBehaviour {

    public AudioClip bgm;
    public AudioClip[] effectClipArray;
    public Transform textballoonPosition;

    private EventSceneControlPanel m_eventSceneControlPanel;

    private Animator m_animator;
    public Animator animator {
        get {
            return m_animator;
        }
    }
    
    public void OnPlaySound(int soundIndex) {
        // Indices at or past the clip array's length play nothing.
        if(soundIndex < effectClipArray.Length) {
            SoundManager.Instance.PlayEffect(effectClipArray[soundIndex]);
        }
    }

    public void OnTextBalloon() {
        eventSceneControlPanel.ShowTextBalloon();
        
        // Clears any Next trigger left set, so the animator advances only on a later Next.
        animator.ResetTrigger(MetaData.Next);
    }

    public void OnResetNextTrigger() {
        animator.ResetTrigger(MetaData.Next);
    }

    public void OnTextBalloonWithPause() {
        OnTextBalloon();
        
        animator.speed = 0;
    }

    public void OnTextRadioWithPause(int textCount) {
        // Each GetNextDialugueId call moves the panel's shared dialogue cursor on, so these ids
        // are not shown later as balloons, and once the list runs out, empty strings fill the
        // rest.
        string[] radioSoundIdArray = new string[textCount];

        for (int i = 0; i < textCount; i++)
        {
            radioSoundIdArray[i] = eventSceneControlPanel.GetNextDialugueId();
        }

        eventSceneControlPanel.SetRadioDialogeMode (true);
        SceneSingleton<StageManager>.Instance.dialogueController.StartDialogue(radioSoundIdArray, FinishRadioDialogues, true);

        animator.speed = 0;

    }

    void FinishRadioDialogues()
    {
        eventSceneControlPanel.SetRadioDialogeMode (false);
        // Resumes the paused animator, but only while the panel's next button is interactable.
        eventSceneControlPanel.OnNextButton ();
    }

    protected EventSceneControlPanel eventSceneControlPanel
    {
        get {
            return m_eventSceneControlPanel;
        }
    }
    public void Init(EventSceneControlPanel controller)
    {
        m_animator = transform.GetComponent<Animator>();
        m_eventSceneControlPanel = controller;

        if(textballoonPosition == null) {
            // Falls back to a child named TextBalloonPosition when no anchor is assigned.
            textballoonPosition = transform.Find("TextBalloonPosition");
        }
    }

    public virtual void OnCloseEventScene()
    {
        eventSceneControlPanel.OnCloseEventScene();
    }

    public virtual void Deactive() {
        gameObject.SetActive(false);
    }
    public void OnPlayBGM()
    {
        SoundManager.Instance.PlayMusic(bgm, 0.5f);
    }

    public void OnStopBGM(float fadeTime)
    {
        SoundManager.Instance.StopMusic(fadeTime);
    }
}
