#region Using
#endregion

namespace JavaScriptEscaping
{
  static partial class JavaScriptUtils
  {
    /// <summary>
    /// Escapes the value as a double-quoted JavaScript string, delimiters included (Json.NET's
    /// public form of its internal ToEscapedJavaScriptString(value, '"', true)).
    /// </summary>
    public static string ToEscapedJavaScriptString(string value){
      return Newtonsoft.Json.JsonConvert.ToString(value, '"');
    }
  }
}
