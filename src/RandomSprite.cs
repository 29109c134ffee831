using UnityEngine;

public class RandomSprite : MonoBehaviour {

	public SpriteRenderer 	spriteRendderer;
	public Sprite[] 		spriteArray;


	// Use this for initialization
	void OnEnable ()
	{
		// The integer Random.Range excludes its maximum, so any index can be drawn.
		spriteRendderer.sprite = spriteArray[ Random.Range(0, spriteArray.Length) ];
	}

}
