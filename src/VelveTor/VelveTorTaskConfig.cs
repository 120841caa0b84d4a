using UnityEngine;
using CoreTP;
using JALVOTIA.Core;
using JALVOTIA;
using TaskPattern;
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using NewMuri;
using SquaredCompressedConfig = NewMuri.SquaredCompressedConfig;

namespace NewVelveTor
{
	/// <summary>
	/// Run settings. The dataset supplies the evaluator that scores each trial, and TimingConfig
	/// must be a VelveTorTimingConfig, or views and feedback get a null timing config.
	/// </summary>
	public class VelveTorTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource, ISquaredTaskConfig
	{

		public VelveTorDataSource dataSource;
		public VelveTorDataset dataset;
		public VelveTorStimulusSet stimulusSet;

		public bool taskOnly = false;

        public bool enableTutorial = false;
        public bool enablePractice = false;
        public bool enableRemedial = false;
        public bool enableAssessment = true;
        public bool enableNewTutorial;
        public MuriFeedbackSettings feedbackSettings;
        public double enabledResponseButtonOpacity = 1.0;
        public double disabledResponseButtonOpacity = 0.25;
        // Added once to the stimulus's y position.
        public double stimulusVerticalOffset;
        // Practice fails when its errors reach this count.
        public int PracticeErrorsForRemedial { get; set; } = 1;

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
        public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
        public SquaredCompressedConfig CompressedConfig { get; set; }
    }
}
