using System.Collections.Generic;
using LightJson;

namespace NewDmccAxCpt {
  /// <summary>
  /// Reads a trial script: an array of trials, each with "trialType", "cue", "probe",
  /// "borderColor", "bcPosition", "cueCorrectResponse" and "probeCorrectResponse".
  /// </summary>
  public class DmccAxCptDatasetConfigLoader : JALVOTIA.DatasetConfigLoader {
    public List<DmccAxCptDatasetItem> Items { get; set; }

    protected override void ParseArray(JsonArray json) {
      if (json == null) return;
      Items = new List<DmccAxCptDatasetItem>();
      foreach (JsonValue item in json) {
        Items.Add(new DmccAxCptDatasetItem {
          trialN = Items.Count + 1,
          trialType = item["trialType"].AsString,
          cue = item["cue"].AsString,
          probe = item["probe"].AsString,
          borderColor = item["borderColor"].AsString,
          bcPosition = (float)item["bcPosition"].AsNumber,
          cueCorrectResponse = item["cueCorrectResponse"].AsInteger,
          probeCorrectResponse = item["probeCorrectResponse"].AsInteger,
        });
      }
    }
  }
}
