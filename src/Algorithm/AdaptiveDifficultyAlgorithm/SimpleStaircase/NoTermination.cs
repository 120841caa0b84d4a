using System;
using LightJson;
using RALNOFEN.Parameters;

// -----------------------------
// Simple Staircase termination rules
// Json serializable
// Editable in BGC Framework
// Configuration GUI

namespace Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase
{
    /// <summary>
    /// A null termination rule. Will always carry on indefinitely.
    /// </summary>
    [PropertyChoiceTitle("No Termination", "")]
	public class NoTermination : CommonPropertyGroup, ITerminationRule
	{
		/// <summary>
		/// Never ends by count, so only the time constraint can stop a staircase that uses this
		/// rule.
		/// </summary>
		bool ITerminationRule.IsDone(int trials, int reversals) { return false; }

		// Serialization.
		JsonValue ITerminationRule.SerializeState() {
			return new JsonObject {
				["type"] = nameof(NoTermination),
				["version"] = 1,
			};
		}

		/// <summary>
		/// Carries no state; deserializing only checks the type and version and throws on a
		/// mismatch.
		/// </summary>
		void ITerminationRule.DeserializeState(JsonValue json) {
			

			var jsonObject = json.AsJsonObject;
			if(jsonObject == null) {
				throw new Exception("Expected JsonObject");
			}

			if(jsonObject["type"] != nameof(NoTermination)) {
				throw new Exception("This json is not for " + nameof(NoTermination));
			}
			if(jsonObject["version"] != 1) {
				throw new Exception(nameof(NoTermination) + " unknown version: " + (string)json["version"]);
			}
		}
	}
}
