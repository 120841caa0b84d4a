using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccSternberg
{
  /// <summary>
  /// Settings for one run: the data source, dataset and stimulus set the builders write, which
  /// phases are built, button opacities, keys and trial selections.
  /// </summary>
  public class DmccSternbergTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource
  {
    public string datasetId;
    public string trialJsonFile;
    public DmccSternbergDataSource dataSource;
    public DmccSternbergDataset dataset;
    public DmccSternbergStimulusSet stimulusSet;
    public bool taskOnly;
    public bool enableTutorial;
    public bool enablePractice;
    public bool enableRemedial;
    public double enabledResponseButtonOpacity = 1;
    public double disabledResponseButtonOpacity = 0.25;
    public string fixedTrials;
    public string fixedPracticeTrials;
    public ICoreTaskLoggingMeta LoggingMeta { get; set; }
    public ITaskTimingConfig TimingConfig { get; set; }
    public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
  }

  /// <summary>
  /// Seconds. The two lists, the delay and the probe are shown in turn; trialTimeoutTime bounds
  /// the answer, counted from the probe's onset.
  /// </summary>
  public class DmccSternbergTimingConfig : GeneralTaskTimingConfig
  {
    public double list1Duration = 2.4;
    public double list2Duration = 2.4;
    public double delay = 4;
    public double probeDuration = 1.6;
    public double iti = 2;
  }
}
