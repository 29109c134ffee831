/*
 * Shows the frame rate in the attached Text, recounted every half second of real time from the
 * number of Update calls in that window.
 */
using UnityEngine;
using UnityEngine.UI;
 
[RequireComponent(typeof(Text))]
public class FpsCounter : MonoBehaviour
{
    private Text text;
    private int counter;
    private float timer;
    private int fps;
    const float UPDATE_TIME = 0.5f;
    const string FPS_TEXT_FORMAT = "{0} FPS";
 
    void Awake()
    {
        text = GetComponent<Text>();
    }
 
    void Start()
    {
        timer = Time.realtimeSinceStartup + UPDATE_TIME;
    }
 
    void Update()
    {
        counter++;
        if (Time.realtimeSinceStartup > timer)
        {
            // Example: 30 frames counted in the window gives 30 / 0.5 = 60 FPS.
            fps = (int) (counter/ (float)UPDATE_TIME);
            counter = 0;
            // Moving the deadline on from its old value, not from now, keeps the windows evenly
            // spaced.
            timer += UPDATE_TIME;
            text.text = string.Format(FPS_TEXT_FORMAT, fps);
        }
    }
}
