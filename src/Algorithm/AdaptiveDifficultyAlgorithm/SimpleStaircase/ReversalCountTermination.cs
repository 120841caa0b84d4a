/*
 * Stops a simple staircase run once the reversal count passed in reaches the limit held in the
 * inherited Value. That limit is stored and read back as JSON with a type tag and a version.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;



namespace Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase
{
    [PropertyChoiceTitle("Total Reversal Count")]
    [IntFieldDisplay("Value", "Reversal Count", 12, 1, int.MaxValue, "reversals")]
    public class ReversalCountTermination : SimpleValueStore<int>, ITerminationRule
    {
        bool ITerminationRule.IsDone(int trials, int reversals)
        {
            // The trial count plays no part. With Value 12, the rule is done when reversals is 12
            // or more.
            return reversals >= Value;  
        }

        JsonValue ITerminationRule.SerializeState()
        {
            return new JsonObject
            {
                ["type"] = "ReversalCountTermination",
                ["version"] = 1,
                ["value"] = Value
            };
        }

        void ITerminationRule.DeserializeState(JsonValue json)
        {
            var jsonObject = json.AsJsonObject;
            if (jsonObject == null)
                throw new Exception("Expected JsonObject");

            if (jsonObject["type"] != "ReversalCountTermination")
                throw new Exception("This json is not for ReversalCountTermination");

            if (jsonObject["version"] != 1)
                throw new Exception($"ReversalCountTermination unknown version: {(string)json["version"]}");

            // A missing or non-integer value keeps the present limit, while a bad type tag or
            // version throws.
            Value = jsonObject.ContainsKey("value") && json["value"].IsInteger
                ? json["value"].AsInteger
                : Value;
        }
    }
}
