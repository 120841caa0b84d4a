using System;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewMuriHub {
    /// <summary>
    /// The hub's settings, built by its panel from the stage. runPart runs a part by its panel's
    /// name and reports whether it was quit; the tasks provider gives each builder a shallow copy,
    /// on which the builder stores its data source and dataset.
    /// </summary>
    public class MuriHubTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
        public MuriHubDataSource dataSource;
        public MuriHubDataset dataset;
        public string fixedTrials;
        /// <summary>
        /// The hub's own cards have no stimulus set; it stays null.
        /// </summary>
        public ScriptableObject stimulusSet;
        public Action<string, Action<bool>> runPart;

        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        /// <summary>
        /// Must be a MuriHubTimingConfig; the tasks provider casts it directly.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }
    }

    /// <summary>
    /// Seconds: the wait before each part's card, how long the card shows before its Start button
    /// counts, and how long the button waits before the part is passed over (0: no limit).
    /// </summary>
    public class MuriHubTimingConfig : ITaskTimingConfig {
        public double itiDurationSec;
        public double stimDisplayTime;
        public double trialTimeoutTime;
    }
}
