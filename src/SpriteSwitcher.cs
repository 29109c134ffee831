/*
 * Cycles a SpriteRenderer through SpriteFrames, advancing one frame every Interval seconds and
 * clearing the sprite when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSwitcher : MonoBehaviour
{
    public int Index;
    public float Interval = 0.25f;
    public float Timer;
    public List<Sprite> SpriteFrames = new List<Sprite>();
    private SpriteRenderer _renderer;

    protected virtual void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    protected virtual void Update()
    {
        Timer -= Time.deltaTime;
        if (Timer <= 0)
        {
            // Timer resets to Interval rather than keeping the overshoot, so a long frame delays
            // the next switch.
            Timer = Interval;

            if (SpriteFrames.Count > 0)
            {
                Index = (Index + 1) % SpriteFrames.Count;
                _renderer.sprite = SpriteFrames[Index];
            }
            else
            {
                _renderer.sprite = null;
            }
        }
    }
}
