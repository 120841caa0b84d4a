/*
 * Ends an online weighted run once the reversal count passed in by the caller reaches the limit
 * held in the inherited Value. The limit is saved and restored as a JSON object with a type tag
 * and a version.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;
using UnityEngine;
using Unity.Entities;

namespace Algorithm.AdaptiveDifficultyAlgorithm.OnlineWeightedAlgorithm
{
    [PropertyChoiceTitle("Total Reversal Count")]
    [IntFieldDisplay("Value", "Reversal Count", 12, 1, int.MaxValue, "reversals")]
    public class ReversalCountTermination : SimpleValueStore<int>, ITerminationRule
    {
        bool ITerminationRule.IsDone(int trials, int reversals)
        {
            // The trial count is ignored. With Value 12, the rule is done whenever reversals is 12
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

            // A missing or non-integer value leaves the current limit in place rather than
            // throwing.
            Value = jsonObject.ContainsKey("value") && json["value"].IsInteger
                ? json["value"].AsInteger
                : Value;

        }

    }  
}
