using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace RALNOFEN.Extensions
{
    public static class JsonExtensions
    {
        /// <summary>The array under the key, or null when the key is missing or holds no array.</summary>
        public static JsonArray TryGetArray(this JsonObject jsonObject, string key) => jsonObject[key].AsJsonArray;

        public static List<float> JsonArrayToFloatList(this JsonArray jsonArray) =>
            jsonArray == null ? new List<float>() : jsonArray.Select(x => (float)x.AsNumber).ToList();

        public static JsonArray FloatListToJsonArray(this IEnumerable<float> values) =>
            new JsonArray(values.Select(x => (JsonValue)x));
    }
}
