/*
 * The sprites cycle with a separate display time for each one, held in the parallel array
 * changeIntervalArray.
 */
using UnityEngine;

public class SimpleSpriteChangerInterval : MonoBehaviour
{
	public Sprite[]	spriteArray;
	public float[] 	changeIntervalArray;
	
	private SpriteRenderer sprRenderer		= null;
	private float   		currentTime 	= 0.0f;
	private int				spriteArrayIndex= 0;

	void Awake ()
	{
		if (spriteArray.Length == 0)
		{
			return;
		}

		sprRenderer  = GetComponent<SpriteRenderer>();
		// The countdown is seeded with the first interval, so the initial swap happens after
		// changeIntervalArray[0].
		currentTime  = changeIntervalArray[ spriteArrayIndex ];
	}
	
	void OnValidate()
	{
		// A length mismatch is only logged in the editor.
		if (spriteArray.Length != changeIntervalArray.Length)
		{
			Debug.LogError("spriteArray.Length != changeIntervalArray.Length");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (spriteArray.Length == 0)
		{
			return;
		}
		
		currentTime -= Time.deltaTime;
		if (currentTime < 0.0f)
		{
			if(spriteArrayIndex >= spriteArray.Length)
			{
				spriteArrayIndex = 0;
			}
			sprRenderer.sprite = spriteArray[ spriteArrayIndex ];
			// The timer is reset rather than reduced, so any overshoot is discarded and each
			// sprite stays for its own interval.
			currentTime        = changeIntervalArray[ spriteArrayIndex ];
			++spriteArrayIndex;	//set the next sprite
		}
	}
}
