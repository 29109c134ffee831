// Stand-in for UnityEngine.Effector2D, AreaEffector2D and PointEffector2D (Unity engine): keep their settings; no force is applied.
namespace UnityEngine
{
    public class Effector2D : Behaviour
    {
    }

    public class AreaEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
    }

    public class PointEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
    }
}
