/*
 * Per-trial settings that the task builds in NextStimulusViewConfig and the stimulus view reads
 * through its config cast. They include the event logger for onset and feedback events, and the
 * item config whose resources and presentations are shown. They also carry both feedback configs,
 * chosen by isPractice, and stimulus options that may set the camera background.
 */
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Stimulus.Presentation;
using SimpleStimulusResponse.Task.Timing;
using SimpleStimulusResponse.Task.Trial;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;
using SimpleStimulusResponse.PART.RenderMode;

namespace SimpleStimulusResponse.Task.Stimulus
{
	public class SimpleStimulusResponseTaskStimulusViewConfig : ITaskViewConfig
	{
		public ISimpleStimulusResponseEventLogger trialEventLogger;

		public SimpleStimulusResponseTaskItemConfig itemConfig;

		public SimpleStimulusResponseTaskTimingConfig timingConfig;

		public SimpleStimulusResponseTaskFeedbackConfig practiceFeedbackConfig;
        public SimpleStimulusResponseTaskFeedbackConfig assessmentFeedbackConfig;
		public ISimpleStimulusResponseStimulusOptions stimulusOptions;
        
        public ISimpleStimulusResponseRenderMode renderMode;
	}
}
