/*
 * Asks the dataset for the next trial each time the task updates its configuration and exposes
 * that trial to the views through a reused view item config. Configure must run first, since
 * UpdateConfiguration reads the dataset from the stored config.
 */
using UnityEngine;

namespace NewMNRead {
public class NewMNReadTaskItemConfigurator: TaskPattern.ITaskItemConfigurator {
	public NewMNReadTaskViewItemConfig ViewItemConfig { get; protected set; }
	public NewMNReadTaskDatasetItem CurrentTrial { get; private set; }
	NewMNReadTaskItemConfiguratorConfig Config { get; set; }

	public virtual TaskPattern.ITaskItemConfigurator Configure(TaskPattern.ITaskItemConfiguratorConfig config) {
		Config = config as NewMNReadTaskItemConfiguratorConfig;
		return this;
	}

	// Update current trial based on prior response
	public virtual void UpdateConfiguration(TaskPattern.ITaskItemConfiguratorParams configuratorParams) {
		var configParams = configuratorParams as TaskPattern.GeneralTaskItemConfiguratorParams;
		CurrentTrial = Config.Dataset.NextTrial(configParams.trialResult as NewMNReadTaskTrialResult);

		// If there are no more trials, don't update the configurer
		if(CurrentTrial == null) {
			return;
		}

		// Set up view item config
		if(ViewItemConfig == null) {
			// Created once and reused; later updates only swap its trial.
			ViewItemConfig = new NewMNReadTaskViewItemConfig();
		}

		// Views read the sentence through this shared config, so they see the newest trial after
		// each update.
		ViewItemConfig.Trial = CurrentTrial;
	}
}

public class NewMNReadTaskItemConfiguratorConfig: TaskPattern.ITaskItemConfiguratorConfig {
	public NewMNReadTaskDataset Dataset { get; set; }
}

public class NewMNReadTaskViewItemConfig {
	public NewMNReadTaskDatasetItem Trial;

	public string GetTrialSentence() {
		return Trial.TrialSentence;
	}
}
} // NewMNRead
