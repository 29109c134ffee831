// Stand-in for MNPopup (Stan's Assets Mobile Native Popups): the base of the native popups, a MonoBehaviour with a title, a message and the OnComplete callback the popup calls when a button is pressed.
using System;
using UnityEngine;

public class MNPopup : MonoBehaviour
{
    public string title;
    public string message;

    // A field, not an event: derived popups invoke it.
    public Action<MNDialogResult> OnComplete = delegate { };
}
