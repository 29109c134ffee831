/*
 * Sets its Image to the androidIcon sprite at Awake and resizes the Image to that sprite's native
 * pixel size.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ChangeGamePlatformIcon : MonoBehaviour {

    public Sprite androidIcon;
    public Sprite iOSIcon;
    Image targetImage;
    void Awake()
    {
        targetImage = GetComponent<Image>();

        targetImage.sprite = androidIcon;

        targetImage.SetNativeSize();
    }
}
