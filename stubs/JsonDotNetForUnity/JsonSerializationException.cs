// Stand-in for JsonSerializationException (Json.NET inside JSON .NET for Unity, under the obfuscated namespace AAAAAAAAAAAAAAAAAAAAAfk): is the real Newtonsoft.Json.JsonSerializationException, so catching that catches this.
using System;

namespace AAAAAAAAAAAAAAAAAAAAAfk
{
    public class JsonSerializationException : Newtonsoft.Json.JsonSerializationException
    {
        public JsonSerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
