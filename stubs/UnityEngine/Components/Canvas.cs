// Stand-in for UnityEngine.Canvas, CanvasGroup and RectTransformUtility (Unity engine): keeps canvas settings and group alpha/flags; maps world points to the screen. Draws nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class RectTransformUtility
    {
        private RectTransformUtility()
        {
        }

        // With no camera (an overlay canvas) world and screen coordinates are the same.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            Vector3 screen = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(screen.x, screen.y);
        }
    }
}
