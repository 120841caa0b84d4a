/*
 * Bundles the dataset that supplies trials and the stimulus set that maps color names to colors
 * for the item configurator.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace NewVelveTor
{
	public class VelveTorItemConfiguratorConfig : TaskPattern.ITaskItemConfiguratorConfig
	{
		public VelveTorDataset dataset;
		public VelveTorStimulusSet stimulusSet;
	}
}
