/*
 * Pulls the next trial from the dataset on each Update and copies its labels into one reusable
 * VelveTorItemConfig, translating color names through the stimulus set. Configure must run first,
 * since it stores the config and allocates that object.
 */
using UnityEngine.Serialization;
using TaskPattern;
using UnityEngine;
namespace NewVelveTor
{
	public class VelveTorItemConfigurator : ITaskItemConfigurator
	{
		private VelveTorItemConfiguratorConfig _config;
		private VelveTorDatasetItem _trial;
		private VelveTorItemConfig _stim;
		public VelveTorDatasetItem Trial {
			get { return _trial; }
		}
		public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
		{
			_config = config as VelveTorItemConfiguratorConfig;
			CreateStimRespItemConfigs();
			return this;
		}
		protected virtual void CreateStimRespItemConfigs()
		{
			// The item config is created once and overwritten every trial, so views holding a
			// reference see new values without being handed a new object.
			if (_stim == null) _stim = new VelveTorItemConfig();
		}
		public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
		{
			// The trial index is not used for lookup; the dataset's NextTrial decides the trial.
			// When it returns nothing, _trial becomes null, HasItemConfig turns false and the
			// previous stim and response values stay as they were.
			if (!SetTrial(configParams.trialIndex)) return;
			SetStim();
			SetResponses();
		}
		public bool HasItemConfig => _trial != null;
		public VelveTorItemConfig StimConfig => _stim;
		/// <summary>
		/// Stim and response configs are the same object, since stim and response fields live on
		/// one VelveTorItemConfig.
		/// </summary>
		public VelveTorItemConfig ResponseConfig => _stim;
		public VelveTorDatasetItem TrialConfig => _trial;
		protected virtual bool SetTrial(int trialIndex)
		{
			_trial = _config.dataset.NextTrial() as VelveTorDatasetItem;
			return _trial != null;
		}
		protected virtual void SetStim()
		{
			_stim.stimLabel = _trial.stimLabel;
			_stim.stimColor = _config.stimulusSet.GetNamedColor(_trial.stimColor);
		}
		protected virtual void SetResponses()
		{
			_stim.resp1Label = _trial.resp1Label;
			_stim.resp1Color = _config.stimulusSet.GetNamedColor(_trial.resp1Color);
			_stim.resp2Label = _trial.resp2Label;
			_stim.resp2Color = _config.stimulusSet.GetNamedColor(_trial.resp2Color);
		}
	}
}
