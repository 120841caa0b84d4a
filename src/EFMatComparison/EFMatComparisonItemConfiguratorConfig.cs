/*
 * Supplies the dataset that the item configurator reads trials from by index.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonItemConfiguratorConfig : ITaskItemConfiguratorConfig
	{
		public EFMatComparisonDataset dataset;

	}

}
