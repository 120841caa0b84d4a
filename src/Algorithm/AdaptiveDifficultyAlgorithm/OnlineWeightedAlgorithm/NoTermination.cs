/*
 * A termination rule for the online weighted algorithm that never ends the run. Its saved state is
 * only a type tag and a version, which are checked on restore.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;
using Unity.Entities;

namespace Algorithm.AdaptiveDifficultyAlgorithm.OnlineWeightedAlgorithm
{
    [PropertyChoiceTitle("No Termination")]
    public class NoTermination : CommonPropertyGroup, ITerminationRule
    {
        bool ITerminationRule.IsDone(int trials, int reversals)
        {
            // Both counts are ignored, and the answer is always false.
            return false;
        }

        JsonValue ITerminationRule.SerializeState()
        {
            return new JsonObject
            {
                ["type"] = "NoTermination",
                ["version"] = 1,
            };
        }

        void ITerminationRule.DeserializeState(JsonValue json)
        {
            // Restores nothing. It throws unless the JSON is an object tagged NoTermination with
            // version 1.
            var jsonObject = json.AsJsonObject;
            if (jsonObject == null)
                throw new Exception("Expected JsonObject");

            if (jsonObject["type"] != "NoTermination")
                throw new Exception("This json is not for NoTermination");

            if (jsonObject["version"] != 1)
                throw new Exception("NoTermination unknown version: " + (string)json["version"]);
        }
    }
}
