/*
 * Freezes time and turns the camera grayscale while the game-start notice shows. OnFinishEvent
 * undoes both, triggers the back image's Active animation and hides the group. It relies on the
 * animator that Awake caches.
 */
using UnityEngine;

public class GameStartNoticeGroup : MonoBehaviour
{
    /// <summary>
    /// Hashed once, so each trigger avoids a string lookup.
    /// </summary>
    protected static readonly int AnimationActiveHash = Animator.StringToHash("Active");

    public GameObject gameStartBackImage;
    private Animator backImageAnimator_;

    private void Awake()
    {
        backImageAnimator_ = gameStartBackImage.GetComponent<Animator>();
    }

    public void OnStartEvent()
    {
        gameStartBackImage.SetActive(true);
        StopTime();
    }

    public void OnFinishEvent()
    {
        PlayTime();
        backImageAnimator_.SetTrigger(AnimationActiveHash);
        SetDeactive();
    }

    private void StopTime()
    {
        SceneSingleton<TimeScaleManager>.Instance.StopTime();
        SceneSingleton<CameraManager>.Instance.SetGrayscaleActive(true);
    }

    private void PlayTime()
    {
        SceneSingleton<TimeScaleManager>.Instance.PlayTime();
        SceneSingleton<CameraManager>.Instance.SetGrayscaleActive(false);
    }

    private void SetDeactive()
    {
        gameObject.SetActive(false);
    }
}
