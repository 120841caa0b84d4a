/*
 * Stops a recency weighted run once the trial count handed in reaches the limit in the inherited
 * Value. A nonzero override can replace the limit, which is kept as versioned JSON.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;



namespace Algorithm.AdaptiveDifficultyAlgorithm.RecencyWeightedAlgorithm
{
    [PropertyChoiceTitle("Trial Count")]
    [IntFieldDisplay("Value", "Trial Count", 40, 1, int.MaxValue, "trials")]
    public class TrialCountTermination : SimpleValueStore<int>, ITerminationRule
    {

        bool ITerminationRule.IsDone(int trials, int reversals)
        {
            // Only trials matter. With Value 40, 39 trials returns false and 40 returns true.
            return trials >= Value;
        }

        public void SetTrialCountOverride(int trialCount)
        {
            // An override of 0 leaves the limit as it was. Any other number, including a negative
            // one, becomes the new limit.
            Value = (trialCount == 0) ? Value : trialCount;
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

            if(jsonObject["type"] != "TrialCountTermination")
                throw new Exception("This json is not for TrialCountTermination");

            if(jsonObject["version"] != 1)
                throw new Exception($"TrialCountTermination unknown version: {(string)json["version"]}");

            Value = jsonObject.ContainsKey("value") && json["value"].IsInteger
                ? json["value"].AsInteger
                : Value;
        }
    }
}
