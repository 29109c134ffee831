/*
 * Moves its object by the first touch's per-frame drag delta, scaled by speed and frame time.
 */
using UnityEngine;

public class TextMover : MonoBehaviour
{
    [SerializeField]
    private float speed = 30f;

    public TextMover()
    {
    }

    private void Update()
    {
        float h, v;
        GetMobile(out h, out v);
        transform.position += new Vector3(h, v) * speed * Time.deltaTime;
    }

    private void GetMobile(out float h, out float v)
    {
        if (Input.touchCount > 0)
        {
            var phase = Input.GetTouch(0).phase;
            if (phase == TouchPhase.Moved)
            {
                var touchPosition = Input.GetTouch(0).deltaPosition;
                h = touchPosition.x;
                v = touchPosition.y;
                return;
            }
        }
        // With no touch, or a first touch not in the Moved phase, both outputs are zero and the
        // object stays where it is.
        h = v = 0;
    }

    private void GetDesktop(out float h, out float v)
    {
        h = Input.GetAxis("Horizontal");
        v = Input.GetAxis("Vertical");
    }
}
