using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using JALVOTIA.Core;
using NewMuri;
using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// Starter settings built by the panel from the stage. The tasks provider gives each builder a
/// shallow copy, on which the builder stores its data source and dataset.
/// </summary>
public class MuriStarterTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
    public MuriStarterDataSource dataSource;
    public MuriStarterDataset dataset;

    public bool taskOnly;

    public bool enableAssessment = true;
    public bool enableTutorial = true;
    public bool enablePractice = true;
    public bool enableRemedial = true;
    public bool enableNewTutorial;

    public MuriFeedbackSettings feedbackSettings;
    public float enabledResponseButtonOpacity = 1f;
    public float disabledResponseButtonOpacity = 0.25f;

    /// <summary>
    /// Shared by every dataset: each dataset re-initializes them when it creates its trials.
    /// </summary>
    public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
    public IItemSelector itemSelector;

    public ICoreTaskLoggingMeta LoggingMeta { get; set; }
    /// <summary>
    /// Must be a MuriStarterTimingConfig; the tasks provider casts it directly.
    /// </summary>
    public ITaskTimingConfig TimingConfig { get; set; }
    public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
}
}
