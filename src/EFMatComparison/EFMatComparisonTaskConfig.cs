using UnityEngine;
using TaskPattern;
using EFMat;
using Random = UnityEngine.Random;

namespace EFMatComparison
{
	/// <summary>
	/// Task settings for tutorial, practice, remedial, dataset and logging. LoggingMeta and
	/// TimingConfig are set from outside.
	/// </summary>
	public class EFMatComparisonTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
	{
		public bool enableTutorial = true;
		public bool enablePractice = true;
		public bool enableRemedial = true;
		public bool taskOnly = false;
		/// <summary>
		/// Copied into each trial's stimulus view config.
		/// </summary>
		public float trialTimeoutTime = 0.5f;

		public EFMatComparisonDataSource dataSource;
		public EFMatComparisonDataset dataset;
		public EFMatComparisonStimulusSet stimulusSet;

		public EFMatComparisonDatasetItem.StimType stimType;
		public EFMatComparisonDatasetItem.NumberSetLabel numberSetLabel;

		public bool usingRemedial;
		/// <summary>
		/// Practice error count that decides whether remedial runs.
		/// </summary>
		public int practiceErrorsForRemedial;
		public bool useSubmit;

		public EFMatLoggingMeta LoggingMeta { get; set; }
		public ITaskTimingConfig TimingConfig { get; set; }
		// Used to tell the task how we're going to use this deck (as a practice with remedial, assessment, etc.)
		public TaskOnlyType taskOnlyType;
		public enum TaskOnlyType
		{
			None = 0,
			Practice = 1,
			PracticeAndRemedial = 2,
			Assessment = 3,
			MAX          // Max is only used to determine the end of the enum
		};
	}
}
