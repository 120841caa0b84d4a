using System;
using System.Collections.Generic;
using System.Linq;
using JALVOTIA;
using TaskPattern;
using UnityEngine;

namespace NewMuriHub {
    /// <summary>
    /// The hub's parts, read from its dataset JSON: the "default" dataset holds the parts the
    /// stage's fixed trials name (part keys, comma-separated), in that order; every part in the
    /// file's order when none are named. Reading tasks derive their own sources from it.
    /// </summary>
    public class MuriHubDataSource : ITaskDataSource {
        private Dictionary<string, MuriHubDataset> _datasets = new Dictionary<string, MuriHubDataset>();

        public virtual void Configure(ITaskDataSourceConfig config) {
            var hubConfig = (MuriHubDataSourceConfig)config;
            var parts = JsonUtility.FromJson<MuriHubPartList>(hubConfig.datasetSourceAssetSet.GetJsonText("default", null)).parts;
            string[] keys = (hubConfig.fixedTrials ?? "").Split(',').Select(x => x.Trim()).Where(x => x != "").ToArray();
            _datasets["default"] = new MuriHubDataset(keys.Length == 0
                ? parts.ToList()
                : keys.Select(key => parts.FirstOrDefault(x => x.key == key)
                    ?? throw new ArgumentException($"[MuriHubDataSource] No hub part {key}")).ToList());
        }

        /// <summary>
        /// Null for a key the source has no dataset of.
        /// </summary>
        public MuriHubDataset DatasetWithKey(string key) {
            return _datasets.TryGetValue(key, out var dataset) ? dataset : null;
        }
    }

    public class MuriHubDataSourceConfig : ITaskDataSourceConfig {
        public DatasetSourceAssetSet datasetSourceAssetSet;
        public MuriHubTimingConfig timingConfig;
        public string fixedTrials;
    }

    /// <summary>
    /// One part of the hub: its key in the stage's trial list, the label its card shows and the
    /// name of the panel that runs it.
    /// </summary>
    [Serializable]
    public class MuriHubPart {
        public string key;
        public string label;
        public string panel;
    }

    [Serializable]
    public class MuriHubPartList {
        public MuriHubPart[] parts;
    }

    /// <summary>
    /// The parts in the order they run; NextTrial gives null past the last.
    /// </summary>
    public class MuriHubDataset : ITaskDataset {
        private readonly List<MuriHubPart> _parts;

        public MuriHubDataset(List<MuriHubPart> parts) {
            _parts = parts;
        }

        public MuriHubPart NextTrial(int index) {
            return index >= 0 && index < _parts.Count ? _parts[index] : null;
        }
    }
}
