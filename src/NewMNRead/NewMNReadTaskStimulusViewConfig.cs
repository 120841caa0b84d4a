/*
 * Carries the item config that the stimulus view reads when presenting.
 */
using TaskPattern;

namespace NewMNRead
{

	public class NewMNReadTaskStimulusViewConfig : ITaskViewConfig
	{
		public NewMNReadTaskViewItemConfig ItemConfig;
	}

}
