/*
 * Supplies the item config, timing settings and the vertical offset in world units applied once to
 * the stimulus.
 */
using UnityEngine;
using TaskPattern;

namespace NewVelveTor
{
public class VelveTorStimulusViewConfig : ITaskViewConfig
	{
		public VelveTorItemConfig itemConfig;
		public VelveTorTimingConfig timingConfig;
		public double stimulusVerticalOffset;
	}
}
