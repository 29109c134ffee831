/*
 * Opens and closes a sliding panel by setting Animator triggers on both the panel and its
 * indicator and playing a sound. mTweenFinished stops Toggle while an animation is running, and
 * mOpened only changes when OnFinishOpen or OnFinishClose is called. Until one of those is called,
 * the panel stays locked in its current state.
 */
using UnityEngine;


public class SlideMenuPanel : MonoBehaviour
{
    public AudioClip openClip;
    public AudioClip closeClip;
    public Animator slideToggleIndicatorAnimator;

    private Animator mAnimator;
    private bool     mOpened;
    private bool     mTweenFinished;

    void Awake()
    {
        mAnimator      = GetComponent<Animator>();
        mOpened        = false;
        mTweenFinished = true;
    }

    public void Toggle()
    {
        if (!mTweenFinished)
            return;

        if (mOpened)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    void Open()
    {
        if (mOpened)
            return;

        mTweenFinished = false;

        // Clearing a pending Close trigger keeps it from firing right after the open animation.
        mAnimator.ResetTrigger(MetaData.Close);
        mAnimator.SetTrigger(MetaData.Open);

        slideToggleIndicatorAnimator.ResetTrigger(MetaData.Close);
        slideToggleIndicatorAnimator.SetTrigger(MetaData.Open);

        SoundManager.Instance.PlayEffect(openClip);
    }

    void Close()
    {
        if (!mOpened)
            return;

        mTweenFinished = false;

        mAnimator.SetTrigger(MetaData.Close);

        slideToggleIndicatorAnimator.SetTrigger(MetaData.Close);

        SoundManager.Instance.PlayEffect(closeClip);
    }

    public void OnFinishClose()
    {
        mTweenFinished = true;
        mOpened        = false;
    }

    public void OnFinishOpen()
    {
        mTweenFinished = true;
        mOpened        = true;
    }

    void Update()
    {
        // Any release of the left mouse button closes the panel, and Close returns at once when
        // the panel is not open.
        if (Input.GetMouseButtonUp(0))
        {
            Close();
        }
    }
}
