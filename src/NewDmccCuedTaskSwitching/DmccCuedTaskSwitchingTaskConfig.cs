using JALVOTIA.Core;
using NewMuri;
using TaskPattern;
using TMPro;

namespace NewDmccCuedTaskSwitching {
  /// <summary>
  /// Settings for one run: the data source and dataset the builders write, which phases are
  /// built (a tutorial, practice and remedial switch for each of the three practice phases), the
  /// display and the keys.
  /// </summary>
  public class DmccCuedTaskSwitchingTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
    public string datasetId;
    public string trialJsonFile;
    public DmccCuedTaskSwitchingDataSource dataSource;
    public DmccCuedTaskSwitchingDataset dataset;
    public bool taskOnly;
    public bool enableAssessment = true;
    public bool enableTutorial;
    public bool enablePractice;
    public bool enableRemedial;
    public bool enableTutorial2;
    public bool enablePractice2;
    public bool enableRemedial2;
    public bool enableTutorial3;
    public bool enablePractice3;
    public bool enableRemedial3;
    public bool enableNewTutorial;
    public MuriFeedbackSettings feedbackSettings;
    public double enabledResponseButtonOpacity = 1;
    public double disabledResponseButtonOpacity = 0.25;
    public int fontSize = 250;
    /// <summary>
    /// Order must match DmccCuedTaskSwitchingStimulusViewElements.fontAssets, which is indexed
    /// by this value.
    /// </summary>
    public enum DmccCuedTaskSwitchingFonts {
      OpenSans,
      Verdana
    }
    public DmccCuedTaskSwitchingFonts fontName;
    public FontStyles fontStyle;
    public string fixedTrials;
    public string fixedPracticeTrials;
    public string fixedPracticeTrials2;
    public string fixedPracticeTrials3;
    public ICoreTaskLoggingMeta LoggingMeta { get; set; }
    public ITaskTimingConfig TimingConfig { get; set; }
    public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
  }

  /// <summary>
  /// Seconds. The cue, a delay, then the probe, answered within responseTimeoutTime of its onset.
  /// With fixedStimDuration the probe stays its full duration whatever the answer.
  /// </summary>
  public class DmccCuedTaskSwitchingTimingConfig : GeneralTaskTimingConfig {
    public double cueDuration = 0.5;
    public double delayDuration = 4;
    public double probeDuration = 3.2;
    public double feedbackDuration = 0.8;
    public double itiDuration = 1.2;
    public double responseTimeoutTime = 3.2;
    public bool fixedStimDuration;
  }
}
