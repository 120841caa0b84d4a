using System;
using RALNOFEN.IO;
using UMI.Core;
using UnityEngine;
using Random = System.Random;

namespace CoreGilt {
    // This class is the concrete implementation of ITaskItemConfiguratorConfig.
    // This class is used when TaskPattern is converted to Json.
    public class CoreGiltItemConfiguratorConfig : TaskPattern.ITaskItemConfiguratorConfig {
        public CoreGiltDataset dataset; // Must call dataset.reset() at start of each battery battery.
        /// <summary>
        /// Copied into the stim's timingConfig once, when CreateConfigs runs.
        /// </summary>
        public CoreGiltTimingConfig timingConfig;
    }
        
}
