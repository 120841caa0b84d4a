/*
 * Configuration passed to MNReadDataSource.Configure, carrying a dataset config.
 */
using TaskPattern;

namespace MNRead
{
	public class MNReadDataSourceConfig : ITaskDataSourceConfig
	{
		public MNReadDatasetConfig datasetConfig;
	}
}
