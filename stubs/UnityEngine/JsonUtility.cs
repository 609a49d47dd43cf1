// Stand-in for Unity's JsonUtility: public fields of plain classes to and from JSON, through System.Text.Json.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are also written and read here, while Unity's JsonUtility handles
        /// fields only.
        /// </summary>
        static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { IncludeFields = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions(Compact) { WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Compact);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Compact);
        }
    }
}
