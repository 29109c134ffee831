/*
 * Base preview component holding a layout cursor, panel and button sizes, and a white bold-italic
 * word-wrapped label style built on Start.
 */
using UnityEngine;

public class WPNFeaturePreview : MonoBehaviour
{
    protected GUIStyle LabelStyle;

    protected int PanelWidth = 200;
    protected int PanelMargin = 50;

    /// <summary>
    /// CurrentY starts at 20 rather than StartY (10) until a reset runs.
    /// </summary>
    protected float CurrentY = 20;
	protected float CurrentX = 10;
    protected float StartX = 10;
    protected float StartY = 10;
	protected float ButtonWidth  = 220;

    protected float ButtonHeight = 60;
    protected float ButtonSpacing = 40;

    /// <summary>
    /// Identical to ResetToStartPos; both move the cursor back to StartX and StartY.
    /// </summary>
    public void UpdateToStartPos()
    {
        CurrentY = StartY;
        CurrentX = StartX;
    }

    /// <summary>
    /// Overrides must call base.Start, or LabelStyle stays null.
    /// </summary>
    public virtual void Start()
    {
        InitStyles();
    }

    protected virtual void InitStyles()
    {
		LabelStyle = new GUIStyle ();
		LabelStyle.normal.textColor = Color.white;
		LabelStyle.fontSize = 16;
		LabelStyle.fontStyle = FontStyle.BoldAndItalic;

		LabelStyle.alignment = TextAnchor.UpperLeft;
		LabelStyle.wordWrap = true;
    }

    public void ResetToStartPos()
    {
        CurrentY = StartY;
		CurrentX = StartX;
    }
}
