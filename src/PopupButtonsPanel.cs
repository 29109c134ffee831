/*
 * When the panel is enabled, shows the primary button's focus marker if that button is active and
 * interactable; otherwise the marker is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupButtonsPanel : MonoBehaviour
{
    public GameObject primaryButtonFocusObject;
    public Button primaryButton;

    void OnEnable()
    {
        if (primaryButton.gameObject.activeSelf && primaryButton.interactable)
        {
            primaryButtonFocusObject.SetActive(true);
        }
    }
}
