// Stand-in for JsonSerializer (Json.NET inside JSON .NET for Unity, under the obfuscated namespace AAAAAAAAAAAAAAAAAAAAev): hands on to the real Newtonsoft.Json.JsonSerializer with its default settings.
namespace AAAAAAAAAAAAAAAAAAAAev
{
    public class JsonSerializer
    {
        private readonly Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();

        public void Serialize(Newtonsoft.Json.JsonWriter jsonWriter, object value)
        {
            serializer.Serialize(jsonWriter, value);
        }

        public T Deserialize<T>(Newtonsoft.Json.JsonReader reader)
        {
            return serializer.Deserialize<T>(reader);
        }
    }
}
