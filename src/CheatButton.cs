/*
 * Carries a cheat type, a password and an input field for a debug button, and deactivates its own
 * object when it wakes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AssemblyCSharp;
using OPS.Serialization;

public class CheatButton : MonoBehaviour 
{
    public CheatButton.type cheatType;
    public string password = "chili";
    public InputField passwordInputField;
    private Queue<string> debugQueue;

    public void OnButtonClick()
    {
    }

    void Awake()
    {
        gameObject.SetActive(false);
        debugQueue = new Queue<string>();
    }

	/// <summary>
	/// Selected per button through cheatType.
	/// </summary>
	public enum type
	{
		AllClear,
		Reset,
        Cmd,
	}
}
