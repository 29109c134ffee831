/*
 * The SpriteRenderer cycles through the sprites at a fixed interval, looping back to the first.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SimpleSpriteChanger : MonoBehaviour
{
	public float 	changeInterval = 0.5f;
	public Sprite[]	spriteArray;
	
	private SpriteRenderer sprRenderer		= null;
	private float   		currentTime 	= 0.0f;
	private int				spriteArrayIndex= 0;

	// Use this for initialization
	void Awake ()
	{
		sprRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (spriteArray.Length == 0)
		{
			return;
		}

		currentTime += Time.deltaTime;
		if (currentTime >= changeInterval)
		{
			// Subtracting the interval keeps any overshoot. With an interval of 0.5 and a frame of
			// 0.6, the timer carries 0.1 into the next cycle.
			currentTime -= changeInterval;

			// The index wraps before use, so the first sprite appears after one full interval.
			if(spriteArrayIndex >= spriteArray.Length)
			{
				spriteArrayIndex = 0;
			}
			sprRenderer.sprite = spriteArray[ spriteArrayIndex ];

			//set the next sprite
			++spriteArrayIndex;
		}
	}
}
