using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// Takes trials from the dataset's own cursor and resolves their symbols into one reused item
	/// config.
	/// </summary>
	public class DalbeViaItemConfigurator : ITaskItemConfigurator
	{
		private DalbeViaItemConfiguratorConfig _config;
		private DalbeViaDatasetItem _trial;
		private DalbeViaItemConfig _stim;

		public DalbeViaDatasetItem Trial => _trial;

		public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
		{
			_config = config as DalbeViaItemConfiguratorConfig;
			if (_stim == null) _stim = new DalbeViaItemConfig();
			return this;
		}

		/// <summary>
		/// trialIndex is not used to pick the trial: the dataset hands out the next one, or none
		/// when its trials, count or time are used up.
		/// </summary>
		public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
		{
			_trial = _config.dataset.NextTrial() as DalbeViaDatasetItem;
			if (_trial == null) return;
			_stim.stimLabel = Display(_trial.stim);
			_stim.resp1Label = Display(_trial.resp1);
			_stim.resp2Label = Display(_trial.resp2);
		}

		private string Display(string text)
		{
			return _config.stimulusSet != null ? _config.stimulusSet.GetDisplayText(text) : text;
		}

		public bool HasItemConfig => _trial != null;
		public DalbeViaItemConfig StimConfig => _stim;
		/// <summary>
		/// Stimulus and responses share a single object.
		/// </summary>
		public DalbeViaItemConfig ResponseConfig => _stim;
		public DalbeViaDatasetItem TrialConfig => _trial;
	}
}
