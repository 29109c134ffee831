/*
 * Joins two strings from GameData.texts with a splitter into the attached Text, on Awake or editor
 * Reset, and only once GameData is initialized.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

/**
 * @brief converts its text based on the ID. 
 */
[RequireComponent( typeof( Text ) )]
public class UiTextMultiConverter : MonoBehaviour {
	public string stringId1;
	public string splitter;
	public string stringId2;

	public void Reset()
	{
		if ( GameData.Instance.isInitialized )
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append(GameData.Instance.texts[stringId1]);
			stringBuilder.Append(splitter);
			stringBuilder.Append(GameData.Instance.texts[stringId2]);

			var text = GetComponent<Text>();
			text.text = stringBuilder.ToString();
		}
	}

	void Awake()
	{
		Reset();
	}
	

}
