/*
 * Base MonoBehaviour keeping layout state for on-screen preview panels: Start calls the
 * overridable InitStyles to build a white, wrapping text style, and both reset methods return the
 * PosX/PosY cursor to StartX/StartY.
 */
using UnityEngine;

public class MNFeaturePreview : MonoBehaviour {
	
	protected GUIStyle TextStyle;
	
	protected int WindowWidth = 200;
	protected int WindowHeight = 50;
	
	
	/// <summary>
	/// PosY begins at 20 while StartY is 10, so the cursor matches the start only after a reset.
	/// </summary>
	protected float PosY = 20f;
	protected float PosX  = 10f;
	
	protected float StartX  = 10f;
	protected float StartY = 10f;
	
	protected float PanelWidth   = 220f;
	protected float RowHeight = 60f;
	protected float ButtonHeight = 40f;

	
	protected virtual void InitStyles() {
		TextStyle 			= new GUIStyle();
		TextStyle.normal.textColor  = Color.white;
		TextStyle.fontSize 			= 16;
		TextStyle.fontStyle			= FontStyle.BoldAndItalic;
		TextStyle.alignment 			= TextAnchor.UpperLeft;
		TextStyle.wordWrap			= true;
	}
	
	public virtual void Start() {	
		InitStyles();
	}
	
	public void UpdateToStartPos() {
		PosY  = StartY;
		PosX = StartX;
	}
	
	
	public void ResetPositionToStart() {
		PosY  = StartY;
		PosX = StartX;
	}
}
