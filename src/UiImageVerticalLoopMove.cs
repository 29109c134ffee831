/*
 * Scrolls the target image's anchored Y each frame and, once it falls below minY, shifts it up by
 * imageHeight times loopBackAmount to loop.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UiImageVerticalLoopMove : MonoBehaviour
{
    public float speed = -1f;
    public float minY;
    public int loopBackAmount = 2;
    public Image targetImage;
    public int imageHeight;

    private Vector2 pos;

    void Awake()
    {
        pos = targetImage.rectTransform.anchoredPosition;
    }

    void Update()
    {
        pos.y -= speed * Time.deltaTime;
        targetImage.rectTransform.anchoredPosition = pos;
        // The wrapped value reaches the screen on the next frame.
        if (pos.y < minY)
        {
            pos.y += imageHeight * loopBackAmount;
        }
    }
}
