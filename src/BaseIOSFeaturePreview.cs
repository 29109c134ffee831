/*
 * Holds a shared bold italic white text style and a layout cursor (CurrentX, CurrentY) with start
 * values, plus scene-loading helpers. Start builds the style.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseIOSFeaturePreview : MonoBehaviour
{
    #region GUI_Vars
    protected GUIStyle TextStyle;

    protected int BoxWidth = 200;
    protected int BoxHeight = 50;
  
  
    protected float CurrentX = 20f;
    protected float CurrentY = 10f;

    protected float StartY = 10f;
    protected float StartX = 10f;

    protected float ButtonWidth = 220f;
    protected float RowHeight = 60f;
    protected float Spacing = 40f;
    #endregion
    
    
    #region GUI_Methods
    /// <summary>
    /// Virtual so subclasses can change the style; TextStyle stays null until this runs.
    /// </summary>
    protected virtual void InitStyles() {
        TextStyle = new GUIStyle ();
        TextStyle.normal.textColor = Color.white;
        TextStyle.fontSize = 16;
        TextStyle.fontStyle = FontStyle.BoldAndItalic;
        TextStyle.alignment = TextAnchor.UpperLeft;
        TextStyle.wordWrap = true;
    }
    #endregion
    
    
    #region General
    
    public void LoadSceneByName(string levelName) {
        SceneManager.LoadScene(levelName);
    }
    
    /// <summary>
    /// ResetPosition does the same thing. By default it moves the cursor to (10, 10), not to its
    /// initial X of 20.
    /// </summary>
    public void UpdateToStartPos() {
        CurrentX = StartX;
        CurrentY = StartY;
    }
    
    public void LoadLevel(string levelName) {
        SceneManager.LoadScene(levelName);
    }
    
    public void ResetPosition() {
        CurrentX = StartX;
        CurrentY = StartY;
    }
    
    
    /// <summary>
    /// Subclasses that override Start should call base.Start so that InitStyles runs.
    /// </summary>
    public virtual void Start()
    {
        InitStyles();
        
    }
    #endregion
}
