using System.Collections.Generic;
using JALVOTIA;
using LightJson;

namespace NewDalbeVia
{
	/// <summary>
	/// Builds the trial list from JSON: each entry of "trials" gives the flanker row in "stim", the
	/// two response labels in "r1" and "r2" and the correct response (1 or 2) in "ans".
	/// </summary>
	public class DalbeViaDatasetConfigLoader : DatasetConfigLoader
	{
		public List<DalbeViaDatasetItem> Items { get; set; }

		protected override void ParseJson(JsonObject json)
		{
			Items = new List<DalbeViaDatasetItem>();
			ParseArray((JsonArray) json["trials"]);
		}

		protected override void ParseArray(JsonArray json)
		{
			// The base loader also hands the whole document here; an object document reads as null.
			if (json == null || Items == null) return;
			foreach (JsonValue v in json) {
				Items.Add(new DalbeViaDatasetItem {
					trialN = v["TrialN"].AsInteger,
					stim = v["stim"].AsString,
					resp1 = v["r1"].AsString,
					resp2 = v["r2"].AsString,
					correct = v["ans"].AsInteger,
					type = v["type"].AsString,
					trialSwitch = v["TrialSwitch"].AsString
				});
			}
		}
	}
}
