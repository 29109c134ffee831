using UnityEngine;
using UnityEngine.UI;

/**
 * @brief converts its text based on the ID. 
 */
[RequireComponent( typeof( Text ) )]
public class UiTextConverter : MonoBehaviour
{
	public string stringId;

	void Awake()
	{
		Reset();
	}
	
	public virtual void Reset()
	{
		// Before GameData has initialized, the text is left as authored. The string indexer runs
		// with whatever stringId is set, including an empty one.
		if ( GameData.Instance.isInitialized )
		{
			var text = GetComponent<Text>();
			text.text = GameData.Instance.texts[stringId];
		}
	}
}
