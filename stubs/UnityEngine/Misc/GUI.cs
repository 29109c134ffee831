// Stand-in for UnityEngine.GUI, GUIStyle and GUIStyleState (Unity engine): immediate-mode GUI that draws nothing; styles and colours keep their values, buttons are never clicked.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
            normal = new GUIStyleState();
            normal.textColor = Color.black;
            alignment = TextAnchor.UpperLeft;
            fontStyle = FontStyle.Normal;
        }

        public GUIStyleState normal { get; set; }
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
    }

    public static class GUI
    {
        static GUI()
        {
            color = Color.white;
        }

        public static Color color { get; set; }

        /// <summary>Never clicked: nobody can touch an immediate-mode button here.</summary>
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
