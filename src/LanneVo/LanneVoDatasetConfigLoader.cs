using System.Collections.Generic;
using JALVOTIA;
using LightJson;

namespace NewLanneVo
{
	/// <summary>
	/// Builds the trial list from JSON: each entry of "trials" gives the arrow shown at the left and
	/// right places in "left" and "right", the response labels in "r1" and "r2" and the correct
	/// response (1 or 2) in "ans".
	/// </summary>
	public class LanneVoDatasetConfigLoader : DatasetConfigLoader
	{
		public List<LanneVoDatasetItem> Items { get; set; }

		protected override void ParseJson(JsonObject json)
		{
			Items = new List<LanneVoDatasetItem>();
			ParseArray((JsonArray) json["trials"]);
		}

		protected override void ParseArray(JsonArray json)
		{
			// The base loader also hands the whole document here; an object document reads as null.
			if (json == null || Items == null) return;
			foreach (JsonValue v in json) {
				Items.Add(new LanneVoDatasetItem {
					trialN = v["TrialN"].AsInteger,
					stimLeft = v["left"].AsString ?? "",
					stimRight = v["right"].AsString ?? "",
					choiceA = v["r1"].AsString,
					choiceB = v["r2"].AsString,
					correct = v["ans"].AsInteger,
					type = v["type"].AsString
				});
			}
		}
	}
}
