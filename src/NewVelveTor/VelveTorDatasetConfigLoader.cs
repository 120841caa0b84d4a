/*
 * Turns a JSON dataset with a combos table and a trials array into VelveTorDatasetItem objects.
 * Each trial's combo keys are replaced with the label and color stored under that key.
 */
using System.Collections.Generic;
using LightJson;
using JALVOTIA;
using UnityEngine;
namespace NewVelveTor
{
	public class VelveTorDatasetConfigLoader : DatasetConfigLoader
	{
		private Dictionary<string, Combo> _combos;
		public List<VelveTorDatasetItem> Items { get; set; }
		protected override void ParseJson(JsonObject json)
		{
			Items = new List<VelveTorDatasetItem>();
			// Combos must be parsed before trials, because ParseArray looks up every stim, r1 and
			// r2 key in _combos. A key absent from the table throws KeyNotFoundException.
			ParseCombos((JsonObject) json["combos"]);
			ParseArray((JsonArray) json["trials"]);
		}
		private void ParseCombos(JsonObject json)
		{
			_combos = new Dictionary<string, Combo>();
			foreach( KeyValuePair<string, JsonValue> kvp in json) {
				_combos.Add(kvp.Key, new Combo {
					label = kvp.Value["label"],
					color = kvp.Value["color"]
				});
			}
		}
		protected override void ParseArray(JsonArray json)
		{
			// A missing trials array leaves Items as the empty list created in ParseJson.
			if (json == null) return;
			foreach (JsonValue v in json) {
				Items.Add(new VelveTorDatasetItem {
					trialN = v["TrialN"],
					stimLabel = _combos[v["stim"]].label,
					stimColor = _combos[v["stim"]].color,
					resp1Label = _combos[v["r1"]].label,
					resp1Color = _combos[v["r1"]].color,
					resp2Label = _combos[v["r2"]].label,
					resp2Color = _combos[v["r2"]].color,
					correct = v["ans"],
					trialType = v["type"],
					trialSwitch = v["TrialSwitch"]
				});
			}
		}
		private class Combo
		{
			public string label;
			public string color;
		}
	}
}
