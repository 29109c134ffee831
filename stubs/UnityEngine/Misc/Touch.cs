// Stand-in for UnityEngine.Touch and UnityEngine.TouchPhase (Unity engine): one finger on the screen, as Input reports it.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Moved = 1
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
}
