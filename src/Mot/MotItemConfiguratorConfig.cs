/*
 * Bundles the dataset, stimulus set and sizing that MotItemConfigurator reads on every trial.
 */
using TaskPattern;

namespace Mot {
	public class MotItemConfiguratorConfig : ITaskItemConfiguratorConfig {
		public MotDataset dataset;
		public MotStimulusSet stimulusSet;
		public MotSizingConfig sizingConfig;
	}
}
