/*
 * Animation-event relay on the solid form that plays the takeoff and landing clips stored on the
 * linked Ulrich.
 */
using UnityEngine;

public class UlrichSolid : MonoBehaviour {

    public Ulrich ulrich;

    #region Animation Events
    public void OnPlayTakeoffSound()
    {
        SoundManager.Instance.PlayEffect(ulrich.pascalTakeoffClip);
    }

    public void OnPlayLandingSound()
    {
        SoundManager.Instance.PlayEffect(ulrich.pascalLandingClip);
    }

    #endregion
}
