using System.Collections.Generic;
using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// The kind of numbers and how many pairs the practice (and its remedial repeat) and the
	/// assessment show.
	/// </summary>
	public class EFMatComparisonDataSourceConfig : ITaskDataSourceConfig
	{
		public EFMatComparisonDatasetItem.StimType stimType;
		public int practicePairs;
		public int assessmentPairs;
	}

	/// <summary>
	/// Serves one dataset of number pairs a number set; each is drawn once, on Configure.
	/// </summary>
	public class EFMatComparisonDataSource : ITaskDataSource
	{
		private Dictionary<EFMatComparisonDatasetItem.NumberSetLabel, EFMatComparisonDataset> _datasets;

		public void Configure(EFMatComparisonDataSourceConfig config)
		{
			_datasets = new Dictionary<EFMatComparisonDatasetItem.NumberSetLabel, EFMatComparisonDataset>();
			foreach (EFMatComparisonDatasetItem.NumberSetLabel label in System.Enum.GetValues(typeof(EFMatComparisonDatasetItem.NumberSetLabel)))
			{
				int count = label == EFMatComparisonDatasetItem.NumberSetLabel.Assessment ? config.assessmentPairs : config.practicePairs;
				_datasets.Add(label, new EFMatComparisonDataset().CreateTrials(config.stimType, label, count));
			}
		}

		public EFMatComparisonDataset DatasetWithLabel(EFMatComparisonDatasetItem.NumberSetLabel label)
		{
			return _datasets[label];
		}
	}
}
