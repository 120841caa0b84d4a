using System.Collections.Generic;
using TaskPattern;

namespace NewDmccSternberg
{
  public class DmccSternbergItemConfiguratorConfig : ITaskItemConfiguratorConfig
  {
    public DmccSternbergDataset dataset;
    public DmccSternbergStimulusSet stimulusSet;
  }

  /// <summary>
  /// What the views show for the current trial.
  /// </summary>
  public class DmccSternbergItemConfig
  {
    public List<string> list1;
    public List<string> list2;
    public string probe;
    public DmccSternbergStimulusSet stimulusSet;
  }

  /// <summary>
  /// Takes the dataset's trial at the sequence index; past the last one, TrialConfig turns null
  /// and the task ends.
  /// </summary>
  public class DmccSternbergItemConfigurator : ITaskItemConfigurator
  {
    private DmccSternbergItemConfiguratorConfig _config;
    private DmccSternbergItemConfig _stim;

    public DmccSternbergDatasetItem TrialConfig { get; private set; }
    public bool HasItemConfig => TrialConfig != null;
    public DmccSternbergItemConfig StimConfig => _stim;

    public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
    {
      _config = config as DmccSternbergItemConfiguratorConfig;
      if (_stim == null) { _stim = new DmccSternbergItemConfig(); }
      return this;
    }

    public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
    {
      List<DmccSternbergDatasetItem> trials = _config.dataset.Trials;
      int index = configParams.trialIndex;
      TrialConfig = index >= 0 && index < trials.Count ? trials[index] : null;
      if (TrialConfig == null) return;

      _stim.list1 = TrialConfig.list1;
      _stim.list2 = TrialConfig.list2;
      _stim.probe = TrialConfig.probe;
      _stim.stimulusSet = _config.stimulusSet;
    }
  }
}
