/*
 * Forwards fade-out and reset callbacks to the WitchIdol, and hides its own object once the fade
 * finishes.
 */
using UnityEngine;

public class FadeOutAnimation : MonoBehaviour
{
    public WitchIdol witchIdol;
    public Animator animator;

    public void OnFinishFadeOut()
    {
        witchIdol.OnFinishFadeOut();
        gameObject.SetActive(false);
    }

    public void OnResetPosition()
    {
        witchIdol.OnResetPosition();
    }

    public void Start()
    {
        gameObject.SetActive(true);
    }
}
