// Stand-in for the force-touch plug-in's data types (global namespace): NativeTouch, NativeTouchExtraData and ForceTouchState. No device reports force here.
public struct NativeTouch
{
}

public class NativeTouchExtraData
{
    public float Force;
    public float MaxForce;
    public float Radius;
    public float RadiusTolerance;
}

public enum ForceTouchState
{
    IncompatibleOS
}
