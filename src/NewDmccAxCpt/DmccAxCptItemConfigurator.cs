using TaskPattern;

namespace NewDmccAxCpt {
  public class DmccAxCptItemConfiguratorConfig : ITaskItemConfiguratorConfig {
    public DmccAxCptDataset dataset;
    public DmccAxCptStimulusSet stimulusSet;
    public DmccAxCptTimingConfig timingConfig;
  }

  /// <summary>
  /// Takes the dataset's next trial on each Update and copies it into the stimulus config and
  /// the trial config the sequence controller reads.
  /// </summary>
  public class DmccAxCptItemConfigurator : ITaskItemConfigurator {
    private DmccAxCptItemConfiguratorConfig _config;
    private DmccAxCptItemConfig _stim;

    public DmccAxCptDatasetItem TrialConfig { get; private set; }
    public DmccAxCptTaskTrialConfig TaskTrialConfig { get; private set; }
    public bool HasItemConfig => TrialConfig != null;
    public DmccAxCptItemConfig StimConfig => _stim;
    public DmccAxCptItemConfig ResponseConfig => _stim;

    public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config) {
      _config = config as DmccAxCptItemConfiguratorConfig;
      if (_stim == null) { _stim = new DmccAxCptItemConfig(); }
      return this;
    }

    /// <summary>
    /// Once the dataset runs out, TrialConfig turns null and the task ends.
    /// </summary>
    public virtual void Update(GeneralTaskItemConfiguratorParams configParams) {
      TrialConfig = _config.dataset.NextTrial();
      if (TrialConfig == null) return;

      _stim.trialType = TrialConfig.trialType;
      _stim.cue = TrialConfig.cue;
      _stim.probe = TrialConfig.probe;
      _stim.bcPosition = TrialConfig.bcPosition;
      _stim.borderColor = _config.stimulusSet.GetBorderColor(TrialConfig.borderColor);

      TaskTrialConfig = new DmccAxCptTaskTrialConfig {
        TimingConfig = _config.timingConfig,
        TrialType = TrialConfig.trialType,
        CueCorrectResponse = TrialConfig.cueCorrectResponse,
        ProbeCorrectResponse = TrialConfig.probeCorrectResponse,
      };
    }
  }
}
