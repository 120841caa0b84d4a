/*
 * Controller configuration pairing view elements with the task config.
 */
using TaskPattern;

namespace MNRead
{
	public class MNReadTaskControllerConfig : ITaskControllerConfig
	{
		public MNReadTaskControllerViewElements viewElements;
		public MNReadTaskConfig             taskConfig;
	}
}
