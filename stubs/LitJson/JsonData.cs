// Stand-in for LitJson's JsonData (a JSON value: object, array, string, number or bool), over
// System.Text.Json's JsonNode. Members as the game calls them.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LitJson
{
    public class JsonData
    {
        readonly JsonNode node;

        internal JsonData(JsonNode node)
        {
            this.node = node;
        }

        /// <summary>The value of a node (null for JSON null).</summary>
        internal static JsonData Wrap(JsonNode node)
        {
            return node == null ? null : new JsonData(node);
        }

        public int Count
        {
            get
            {
                if (node is JsonArray) return ((JsonArray)node).Count;
                if (node is JsonObject) return ((JsonObject)node).Count;
                throw new System.InvalidOperationException("Instance of JsonData is not a list or a dictionary");
            }
        }

        /// <summary>The member of an object (null when it has none of that name).</summary>
        public JsonData this[string prop_name]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                if (obj == null) throw new System.InvalidOperationException("Instance of JsonData is not a dictionary");
                JsonNode value;
                return obj.TryGetPropertyValue(prop_name, out value) ? Wrap(value) : null;
            }
        }

        public JsonData this[int index]
        {
            get
            {
                JsonArray array = node as JsonArray;
                if (array == null) throw new System.InvalidOperationException("Instance of JsonData is not a list");
                return Wrap(array[index]);
            }
        }

        public string ToJson()
        {
            return node.ToJsonString();
        }

        /// <summary>A string's text, a number's or bool's literal, else the JSON text.</summary>
        public override string ToString()
        {
            JsonValue value = node as JsonValue;
            if (value != null && value.GetValueKind() == JsonValueKind.String) return value.GetValue<string>();
            return node.ToJsonString();
        }

        public static explicit operator bool(JsonData data)
        {
            return data.node.GetValue<bool>();
        }
    }
}
