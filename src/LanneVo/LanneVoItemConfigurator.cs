using TaskPattern;

namespace NewLanneVo
{
	/// <summary>
	/// Takes trials from the dataset's own cursor and resolves their arrow keys into sprites in one
	/// reused item config.
	/// </summary>
	public class LanneVoItemConfigurator : ITaskItemConfigurator
	{
		private LanneVoItemConfiguratorConfig _config;
		private LanneVoDatasetItem _trial;
		private LanneVoItemConfig _stim;

		public LanneVoDatasetItem Trial => _trial;

		public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
		{
			_config = config as LanneVoItemConfiguratorConfig;
			if (_stim == null) _stim = new LanneVoItemConfig();
			return this;
		}

		/// <summary>
		/// trialIndex is not used to pick the trial: the dataset hands out the next one, or none
		/// when its trials, count or time are used up.
		/// </summary>
		public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
		{
			_trial = _config.dataset.NextTrial() as LanneVoDatasetItem;
			if (_trial == null) return;
			// An empty place shows the stimulus set's "na" arrow.
			_stim.stimLeft = _config.stimulusSet.GetArrow(_trial.stimLeft);
			_stim.stimRight = _config.stimulusSet.GetArrow(_trial.stimRight);
			_stim.choiceA = _trial.choiceA;
			_stim.choiceB = _trial.choiceB;
		}

		public bool HasItemConfig => _trial != null;
		public LanneVoItemConfig StimConfig => _stim;
		/// <summary>
		/// Stimulus and responses share a single object.
		/// </summary>
		public LanneVoItemConfig ResponseConfig => _stim;
		public LanneVoDatasetItem TrialConfig => _trial;
	}
}
