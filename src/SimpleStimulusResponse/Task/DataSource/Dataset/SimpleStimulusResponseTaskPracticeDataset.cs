/*
 * Practice dataset whose trial list is a fresh copy of the configured items; the base constructor
 * calls CreateTrials before it groups the trials by difficulty.
 */
using System.Linq;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.Dataset {
    public class SimpleStimulusResponseTaskPracticeDataset : SimpleStimulusResponseTaskDataset {
        public SimpleStimulusResponseTaskPracticeDataset(SimpleStimulusResponseDatasetConfig config) : base(config) { }

        public override SimpleStimulusResponseTaskDataset CreateTrials() {
            Trials = _config.DatasetItems.ToList();
            return this;
        }
    }
}
