/*
 * Holds the settings LanneVoDataSource reads: where the trial JSON lives, which items to pick, and
 * the selector, time and trial-count limits given only to the default dataset.
 */
using UnityEngine;
using Algorithm.AlgorithmTimeConstraints;
using TaskPattern;
using Algorithm.ItemSelector;
using JALVOTIA;

namespace NewLanneVo
{
	public class LanneVoDataSourceConfig : ITaskDataSourceConfig
	{
		public IItemSelector SelectorAlgorithm { get; set; }
		public IAlgorithimTimeConstraints TimeConstraint { get; set; }
		public bool UseTrialCount { get; set; }
		public int TrialCount { get; set; }

		public DatasetSourceAssetSet datasetSourceAssetSet;
		public LanneVoTimingConfig timingConfig;

		public string fixedTrials;
		public string fixedPracticeTrials;

		public string datasetId;
		public string trialJsonFile;
	}
}
