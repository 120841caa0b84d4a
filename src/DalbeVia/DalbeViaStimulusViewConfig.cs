using TaskPattern;

namespace NewDalbeVia
{
	public class DalbeViaStimulusViewConfig : ITaskViewConfig
	{
		public DalbeViaItemConfig itemConfig;
		public DalbeViaTimingConfig timingConfig;
		/// <summary>
		/// Added once to the stimulus's y position on the first presentation.
		/// </summary>
		public double stimulusVerticalOffset;
	}
}
