/*
 * The recency weighted algorithm's rule that never stops a run. It keeps no settings, and its JSON
 * form is just a type tag and a version used to check a restore.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;
using Unity.Entities;

namespace Algorithm.AdaptiveDifficultyAlgorithm.RecencyWeightedAlgorithm
{
    [PropertyChoiceTitle("No Termination")]
    public class NoTermination : CommonPropertyGroup, ITerminationRule
    {
        bool ITerminationRule.IsDone(int trials, int reversals)
        {
            // Trial and reversal counts are both ignored, so this always returns false.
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
            // Only validation happens here: a non-object, a type other than NoTermination or a
            // version other than 1 throws.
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
