// Stand-in for MiniJSON (Json.Deserialize), built on System.Text.Json. Not the MiniJSON source.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long
        /// or double; null for text that is not JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (var document = JsonDocument.Parse(json))
                    return Convert(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return element.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.TryGetInt64(out var whole) ? whole : (object)element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
