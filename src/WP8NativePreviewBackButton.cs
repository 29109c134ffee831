/*
 * Adds a persistent top-right Back button that appears once the active scene differs from the one
 * active at startup, and reloads that scene.
 */
using UnityEngine;

public class WP8NativePreviewBackButton : WPNFeaturePreview
{
    private string initialScene = "scene";

    public static WP8NativePreviewBackButton Create()
    {
        return new GameObject("BackButton").AddComponent<WP8NativePreviewBackButton>();
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Remembers the scene active when the object woke; the button is hidden while this scene
        // is active.
        initialScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    void OnGUI () {
        float buttonWidth = 120 * 1;

        // With width 120, x is Screen.width minus 144 and y is 24, giving a 120 by 48 button.
        float x = Screen.width - buttonWidth * 1.2f;
        float y = buttonWidth * 0.2f;

        if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(initialScene))
        {
            Color oldColor = GUI.color;
            GUI.color = Color.green;
            if(GUI.Button(new Rect(x, y,buttonWidth, buttonWidth * 0.4f),"Back"))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(initialScene);
            }
            GUI.color = oldColor;
        }
    }
}
