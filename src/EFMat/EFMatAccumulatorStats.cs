using System.Collections.Generic;
using LightJson;

namespace EFMat
{
    /// <summary>
    /// The accumulator's summary columns, in the order they were added. A column never added
    /// reads as 0.
    /// </summary>
    public class EFMatAccumulatorStats
    {
        private readonly JsonObject values = new JsonObject();

        public JsonValue this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        /// <summary>
        /// Adds the column with the value 0; a column already there keeps its value.
        /// </summary>
        public void Add(string key)
        {
            if (!values.ContainsKey(key))
            {
                values[key] = 0;
            }
        }

        public JsonObject ToJson()
        {
            return values;
        }
    }

    public static class EFMatAccumulatorStatsExtensions
    {
        public static int IntValue(this JsonValue value)
        {
            return value.IsNumber ? value.AsInteger : 0;
        }
    }
}
