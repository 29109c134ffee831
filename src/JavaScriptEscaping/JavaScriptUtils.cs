#region Using
#endregion

namespace JavaScriptEscaping
{
  static partial class JavaScriptUtils
  {
    /// <summary>
    /// Forwards to the three-argument overload with 'k' and true fixed.
    /// </summary>
    public static string ToEscapedJavaScriptString(string value){
      return ToEscapedJavaScriptString(value, 'k', true);
    }
  }
}
