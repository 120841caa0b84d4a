/*
 * Ends a block-accuracy run once the host algorithm's total trial count reaches the limit held in
 * the inherited Value. That limit round-trips through a JSON object carrying a type tag and a
 * version.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules
{
    [PropertyChoiceTitle("Trial Count")]
    [IntFieldDisplay("Value", "Trial Count", 45, 1, int.MaxValue, "trials")]
    public class TrialCountTermination : SimpleValueStore<int>, ITerminationRule
    {
        bool ITerminationRule.IsDone(BlockAccuracyAlgorithm hostAlgorithm)
        {
            // With Value 30, the rule is done whenever TotalTrials is 30 or more.
            return hostAlgorithm.TotalTrials >= Value;
        }

        JsonValue ITerminationRule.SerializeState()
        {
            return new JsonObject
            {
                ["type"] = "TrialCountTermination",
                ["version"] = 1,
                ["value"] = Value,
            };
        }

        void ITerminationRule.DeserializeState(JsonValue json)
        {
            var jsonObject = json.AsJsonObject;

            if (jsonObject == null)
                throw new Exception("Expected JsonObject");

            if (jsonObject["type"] != "TrialCountTermination")
                throw new Exception("This json is not for TrialCountTermination");

            if (jsonObject["version"] != 1)
                throw new Exception($"TrialCountTermination unknown version: {(string)json["version"]}");

            // An absent or non-integer value key keeps the current limit. Only a non-object, a
            // wrong type tag or an unknown version throws.
            Value = jsonObject.ContainsKey("value") && json["value"].IsInteger
                ? json["value"].AsInteger
                : Value;
        }
    }
}
