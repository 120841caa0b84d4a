/*
 * Trial configuration whose timing settings the sequence controllers cast to and read.
 */
using TaskPattern;
using SimpleStimulusResponse.Task.Timing;


namespace SimpleStimulusResponse.Task.Trial
{
	public class SimpleStimulusResponseTrialConfig: ITaskTrialConfig
	{
		public SimpleStimulusResponseTaskTimingConfig timingConfig;
	}
}
