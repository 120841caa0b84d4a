/*
 * Carries the task config, parsed sentence set and display options into a dataset.
 */
namespace NewMNRead {
	public class NewMNReadTaskDatasetConfig {
		public NewMNReadTaskConfig TaskConfig { get; set; }
		public NewMNReadTrialStimulusConfigSet TrialStimulusConfigs { get; set; }
		public INewMNReadStimulusDisplayOptions StimulusDisplayOptions { get; set; }
	}
} // NewMNRead
