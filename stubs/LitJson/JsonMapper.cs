// Stand-in for LitJson's JsonMapper: JSON text to JsonData or to a class (its public fields and
// properties), and back, over System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LitJson
{
    public class JsonMapper
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static JsonData ToObject(string json)
        {
            // Bad JSON throws System.Text.Json's exception here, not LitJson's.
            return JsonData.Wrap(JsonNode.Parse(json));
        }

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), options);
        }
    }
}
