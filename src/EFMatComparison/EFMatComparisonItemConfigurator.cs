/*
 * Holds the item configurator config and picks the current dataset trial: the task sets
 * trialIndex, then UpdateConfiguration copies that dataset entry into _trial, which Trial()
 * returns until the next update.
 */
using TaskPattern;

namespace EFMatComparison
{

	public class EFMatComparisonItemConfigurator : ITaskItemConfigurator
	{
		public EFMatComparisonItemConfiguratorConfig Config;
		protected EFMatComparisonDatasetItem _trial;
		public int trialIndex;

		public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
		{
			Config = config as EFMatComparisonItemConfiguratorConfig;

			CreateConfigs();

			return this;
		}

		protected virtual void CreateConfigs()
		{
		}

		public virtual void UpdateConfiguration()
		{
			_trial = Config.dataset.Trials[trialIndex];
		}

		public EFMatComparisonDatasetItem Trial()
		{
			return _trial;
		}
	}
}
