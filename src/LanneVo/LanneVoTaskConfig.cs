//! INFO: This is not in the general task namespace as you will need to modify this to fit your own needs

using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using NewMuri;
using SquaredCompressedConfig = NewMuri.SquaredCompressedConfig;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource, ISquaredTaskConfig
	{
		
		public LanneVoDataSource dataSource;
		/// <summary>
		/// Its Evaluator decides correctness, and a timed-out trial is scored with a selection of
		/// 0.
		/// </summary>
		public LanneVoDataset dataset;
		public LanneVoStimulusSet stimulusSet;
		public bool taskOnly;
        public bool enableTutorial;
        public bool enablePractice;
        public bool enableRemedial;
        public bool enableAssessment = true;
        public bool enableNewTutorial;
        public MuriFeedbackSettings feedbackSettings;
        public double enabledResponseButtonOpacity = 1.0;
        public double disabledResponseButtonOpacity = 0.25;
        // Practice fails when its errors reach this count (the stage's PracticeErrorsForRemedial).
        public int practiceErrosForRemedial = 1;
		public string datasetId;
		public string trialJsonFile;
		public string fixedTrials;
		public string fixedPracticeTrials;
		
		public ICoreTaskLoggingMeta LoggingMeta { get; set; }
		
		public ITaskTimingConfig TimingConfig { get; set; }
		
		public bool UseTrialCount { get; set; }
		
		public int TrialCount { get; set; }
		
		public IItemSelector SelectorAlgorithm { get; set; }
		
		public IAlgorithimTimeConstraints TimeConstraint { get; set; }
		/// <summary>
		/// The same instance goes to every trial and response view, so changes reach all of them.
		/// </summary>
		public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
		public SquaredCompressedConfig CompressedConfig { get; set; }
	}
}
