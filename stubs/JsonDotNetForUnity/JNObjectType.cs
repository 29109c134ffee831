// Stand-in for DustinHorne.Json.Examples.JNObjectType (JSON .NET for Unity, example scripts): which sample model an object is.
namespace DustinHorne.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass = 0
    }
}
