/*
 * Ends a block-accuracy run once the host algorithm's count of failed blocks reaches a threshold
 * set in the property editor. That threshold is saved and restored as a JSON object tagged with a
 * type and a version.
 */
using System;
using LightJson;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;



namespace Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules
{
    [PropertyChoiceTitle("Failed Blocks")]
    [IntFieldDisplay("FailedBlockCount", "Failed Block Count", 1, 1, int.MaxValue, "blocks")]
    public class FailedBlocksTermination : CommonPropertyGroup, ITerminationRule
    {
        [DisplayInputField("FailedBlockCount")] public int FailedBlockCount { get; set; }

        bool ITerminationRule.IsDone(BlockAccuracyAlgorithm hostAlgorithm)
        {
            // Uses >=, so with FailedBlockCount 3 the rule reports done as soon as
            // TotalFailedBlocks is 3 or more.
            return hostAlgorithm.TotalFailedBlocks >= FailedBlockCount;
        }

        JsonValue ITerminationRule.SerializeState()
        {
            return new JsonObject
            {
                ["type"] = "FailedBlocksTermination",
                ["version"] = 1,
                ["failedBlockCount"] = FailedBlockCount,
            };
        }

        void ITerminationRule.DeserializeState(JsonValue json)
        {
            var jsonObject = json.AsJsonObject;
            if (jsonObject == null)
                throw new Exception("Expected JsonObject");

            if (jsonObject["type"] != "FailedBlocksTermination")
                throw new Exception("This json is not for FailedBlocksTermination");

            if (jsonObject["version"] != 1)
                throw new Exception("FailedBlocksTermination unknown version: " + (string)json["version"]);

            // A missing or non-integer failedBlockCount keeps the current threshold instead of
            // failing, so only the object shape, type tag and version are strict.
            FailedBlockCount = jsonObject.ContainsKey("failedBlockCount") && json["failedBlockCount"].IsInteger
                ? json["failedBlockCount"].AsInteger
                : FailedBlockCount;
        }
    }
}
