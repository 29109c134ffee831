/*
 * Popup base holding a title, message and completion callback receiving a WP8DialogResult.
 */
using UnityEngine;

public class WP8PopupBase : MonoBehaviour
{
	public System.Action <WP8DialogResult> OnComplete = delegate {};

    public string title;
    public string message;
}
