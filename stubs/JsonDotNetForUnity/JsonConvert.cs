// Stand-in for JsonConvert (Json.NET inside JSON .NET for Unity, under the obfuscated namespace AAAAAAAAAAAAAAez): hands on to the real Newtonsoft.Json.JsonConvert.
namespace AAAAAAAAAAAAAAez
{
    public static class JsonConvert
    {
        public static string SerializeObject(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }

        public static T DeserializeObject<T>(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }
    }
}
