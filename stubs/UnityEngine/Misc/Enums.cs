// Stand-ins for plain UnityEngine enums (Unity engine): FontStyle, TextAnchor, HorizontalWrapMode, VerticalWrapMode, FilterMode, TextureFormat, Space, ForceMode2D, with Unity's values.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0
    }

    public enum VerticalWrapMode
    {
        Truncate = 0
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }
}
