/*
 * Ends a simple staircase run once the caller's trial count reaches the limit in the inherited
 * Value. A caller may override that limit with any nonzero number, and the limit is stored as JSON
 * with a type tag and a version.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;



namespace Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase
{
    [PropertyChoiceTitle("Trial Count")]
    [IntFieldDisplay("Value", "Trial Count", 40, 1, int.MaxValue, "trials")]
    public class TrialCountTermination : SimpleValueStore<int>, ITerminationRule
    {

        bool ITerminationRule.IsDone(int trials, int reversals)
        {
            // The reversal count is ignored. With Value 40, the rule is done whenever trials is 40
            // or more.
            return trials >= Value;
        }

        public void SetTrialCountOverride(int trialCount)
        {
            // Passing 0 keeps the current limit. Any other value, even a negative one, replaces
            // it, so an override of 20 ends the run at 20 trials.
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
