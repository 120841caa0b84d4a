/*
 * Turns the next dataset trial into the stimulus config for each trial. Configure stores the
 * config and creates the MotItemConfig that later trials reuse. UpdateConfiguration asks the
 * dataset for a trial, passing whether the previous result was correct, stores that trial, and
 * rewrites Stim from it and the sizing config. When the dataset yields no trial, both Trial and
 * Stim become null.
 */
using TaskPattern;

namespace Mot {
	// class for creating a updated MotItemConfig each trial
	public class MotItemConfigurator : ITaskItemConfigurator {
		private MotItemConfiguratorConfig Config;
		public MotItemConfig Stim { get; protected set; }

		private MotDatasetItem _trial;
		public MotDatasetItem Trial { get { return _trial; } }

		public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config) {
			Config = config as MotItemConfiguratorConfig;
			CreateConfigs();
			return this;
		}

		protected virtual void CreateConfigs() {
			if (Stim == null) {
				Stim = new MotItemConfig();
			}
		}

		public virtual void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams) {
			// The first trial has no previous result, so it is treated as following a correct
			// answer.
			bool previousCorrect = true;

			var gParams = configuratorParams as GeneralTaskItemConfiguratorParams;
			if (gParams?.trialResult != null)
				previousCorrect = (gParams.trialResult as MotTaskTrialResult).isCorrect;

			MotDatasetItem nextTrial = NextTrial(previousCorrect); // gets trial from MotDataset

			SetTrialByAdaptiveDifficulty(nextTrial);

			SetStim();
			SetResponses();
		}

		protected MotDatasetItem NextTrial(bool previousTrialCorrect) {
			return Config.dataset.NextTrial(previousTrialCorrect);
		}

		protected virtual void SetTrialByAdaptiveDifficulty(MotDatasetItem nextTrial) {
			_trial = nextTrial;
		}

		protected virtual void SetStim() {

			// A null trial means the dataset produced nothing, for example after GenerateNextTrial
			// stops once the algorithm is done.
			if (_trial == null) {
				Stim = null;
				return;
			}

			if (Stim.targets != null) {
				Stim.targets = null;
			}

			string imagePath = Config.stimulusSet.GetString(0);

			Stim.focusIndex = _trial.focusIndex;
			Stim.isTarget = _trial.isTarget;
			Stim.numberOfDots = _trial.numberOfDots;
			// The target list is assigned by reference, so Stim and the dataset item hold the same
			// list.
			Stim.targets = _trial.targets;
			// Times are scaled by 1000; for example, 2 becomes 2000.
			Stim.cueingTime = (float)_trial.cueingTime * 1000;
			Stim.trackingTime = (float)_trial.trackingTime * 1000;
			Stim.moveSpeed = (float)_trial.moveSpeed;
			Stim.RandomDeviationAlgorithm = _trial.RandomDeviationAlgorithm;
			// Radii and the fixation distance are converted with MotSizer and then doubled into
			// diameters, while dotsDistance is converted but not doubled.
			Stim.circularFieldDiameter = MotSizer.PixelsPerVisualAngle(Config.sizingConfig.circularFieldRadius, Config.sizingConfig) * 2;
			Stim.dotDiameter = MotSizer.PixelsPerVisualAngle(Config.sizingConfig.dotRadius, Config.sizingConfig) * 2;
			Stim.innerCircularFieldDiameter = MotSizer.PixelsPerVisualAngle(Config.sizingConfig.fixationDistance, Config.sizingConfig) * 2;
			Stim.dotsDistance = MotSizer.PixelsPerVisualAngle(Config.sizingConfig.dotsDistance, Config.sizingConfig);
		}

		protected virtual void SetResponses() {

		}
	}
}
