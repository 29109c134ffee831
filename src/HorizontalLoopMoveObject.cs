/*
 * Moves the object back and forth along X between minPosition and maxPosition, either bouncing
 * (PingPong) or wrapping to the far end (Left, Right). Awake records the start position and picks
 * one move routine into moveEvent, which Update calls each frame while canMove is true. Each
 * bounce or wrap plays startClip, and SetAnimationSpeed and ResetPosition let other code freeze
 * the animator or restore the spawn point.
 */
using UnityEngine;


public class HorizontalLoopMoveObject : MonoBehaviour
{
    public enum LoopType
    {
        PingPong,
        Left,
        Right,
    }


    public LoopType loopType;
    public float minPosition = -1.0f;
    public float maxPosition = 1.0f;
    public float speed = 2.0f;
    private Vector3 dir = Vector3.zero;                     // 움직임 방향

    public bool canMove = true;

    public Animator animator;
    public AudioClip startClip;

    private Vector3 startPosition;
    private System.Action moveEvent;

    private void Awake()
    {
        startPosition = this.transform.position;
        // Velocity is fixed from speed at Awake; changing speed later has no effect. Left always
        // moves -X; PingPong and Right start moving +X.
        dir.x = speed;

        switch (loopType)
        {
            case LoopType.PingPong:
                moveEvent = PingPongMove;
                break;
            case LoopType.Left:
                dir.x = -Mathf.Abs(speed);
                moveEvent = LeftMove;
                break;
            case LoopType.Right:
                moveEvent = RightMove;
                break;
        }
    }

    /// <summary>
    /// Sets animator speed to 1 when active and 0 when not, which freezes the animation in place
    /// without resetting it; it does nothing if no animator is assigned.
    /// </summary>
    public void SetAnimationSpeed(bool active)
    {
        if (animator != null)
        {
            animator.speed = active ? 1 : 0;
        }
    }

    /// <summary>
    /// Restores only the position captured in Awake, so a PingPong object keeps whichever direction
    /// it had before the reset.
    /// </summary>
    public void ResetPosition()
    {
        this.transform.position = startPosition;
    }

    // Update is called once per frame
    
    void Update()
    {
        if (!canMove)
        {
            return; 
        }
            moveEvent();
        
    }

    private void PingPongMove()
    {
        Vector3 pos = this.transform.position;
        // The direction check stops a repeated flip while the object is still past a bound. With
        // min -1, x -1.03 and dir.x -2, it flips to +2. On the next frame x is still at or below
        // -1, but dir.x is positive, so it keeps moving inward.
        if (pos.x <= minPosition && dir.x < 0)
        {
            dir.x *= -1;
            SoundManager.Instance.PlayEffectNoOverlap(startClip, 0.5f);
        }
        else if (this.transform.position.x >= maxPosition && dir.x > 0)
        {
            dir.x *= -1;
            SoundManager.Instance.PlayEffectNoOverlap(startClip, 0.5f);
        }
        // This runs after any flip, so on the frame of a bounce the object already moves back
        // inside.
        this.transform.Translate(dir * Time.deltaTime);
    }

    private void LeftMove()
    {
        Vector3 pos = this.transform.position;
        // At or below min it jumps to maxPosition, keeping y and z, and then still moves left by
        // this frame's step.
        if (pos.x <= minPosition)
        {
            this.transform.position = new Vector3(maxPosition, this.transform.position.y, this.transform.position.z);
            SoundManager.Instance.PlayEffectNoOverlap(startClip, 0.5f);
        }
        this.transform.Translate(dir * Time.deltaTime);
    }
    private void RightMove()
    {
        Vector3 pos = this.transform.position;
        // This mirrors LeftMove: at or above max it jumps back to minPosition and then moves right
        // by this frame's step.
        if (pos.x >= maxPosition)
        {
            this.transform.position = new Vector3(minPosition, this.transform.position.y, this.transform.position.z);
            SoundManager.Instance.PlayEffectNoOverlap(startClip, 0.5f);
        }
        this.transform.Translate(dir * Time.deltaTime);
    }
}
