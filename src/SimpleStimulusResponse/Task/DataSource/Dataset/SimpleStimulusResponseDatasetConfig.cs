/*
 * Gathers what a task dataset is built from: the trial items, the termination rule, the adaptive
 * difficulty algorithm, a template index selector, the time constraint options and the assessment
 * timer.
 */
using SimpleStimulusResponse.PART.TerminationControl;
using SimpleStimulusResponse.PART.StageInfoOptions.TaskTimeConstraintOptions;
using System.Collections.Generic;
using SimpleStimulusResponse.Task.DataSource.Dataset;

namespace SimpleStimulusResponse.Task.DataSource.Dataset {
    public class SimpleStimulusResponseDatasetConfig {
        public ISimpleStimulusResponseTerminationControl TerminationControl;
        public Algorithm.AdaptiveDifficultyAlgorithm.IAdaptiveDifficultyAlgorithm AdaptiveDifficultyAlgorithm;
        /// <summary>
        /// Used as a template: the dataset clones it once per difficulty bucket and again whenever
        /// a bucket's enumerator is reset.
        /// </summary>
        public Algorithm.IndexSelector.IIndexSelector ProgressionAlgorithm;
        public List<SimpleStimulusResponseTaskDatasetItem> DatasetItems;
        public ISimpleStimulusResponseTaskTimeConstraintOptions TimeConstraintOptions;
        public AssessmentTimer AssessmentTimer;
    }
}
