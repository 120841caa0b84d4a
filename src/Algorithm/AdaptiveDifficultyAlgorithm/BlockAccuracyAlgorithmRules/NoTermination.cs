/*
 * A termination rule for the block-accuracy algorithm that never ends the run. Its JSON state
 * holds nothing but a type tag and a version, so a restore can check that it got the right kind of
 * rule.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules
{
    [PropertyChoiceTitle("No Termination")]
    public class NoTermination : CommonPropertyGroup, ITerminationRule
    {
        bool ITerminationRule.IsDone(BlockAccuracyAlgorithm hostAlgorithm)
        {
            // The host algorithm is not consulted at all, and the answer is always false.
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

        /// <summary>
        /// Nothing is restored here. The method only confirms the JSON is an object tagged
        /// NoTermination at version 1, and throws otherwise.
        /// </summary>
        void ITerminationRule.DeserializeState(JsonValue json)
        {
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
