// Stand-in for UnityEngine.Gizmos (Unity engine): editor debug drawing; draws nothing, keeps the colour.
namespace UnityEngine
{
    public static class Gizmos
    {
        static Gizmos()
        {
            color = Color.white;
        }

        public static Color color { get; set; }

        /// <summary>
        /// The Draw methods draw nothing here; Unity draws these shapes in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
