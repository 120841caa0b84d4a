/*
 * Carries one finished trial's outcome, answer index, practice flag, timing and feedback options
 * to the feedback views.
 */
using SimpleStimulusResponse.PART.StageInfoOptions.FeedbackOptions;
using SimpleStimulusResponse.Task.Timing;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Feedback
{
    /// <summary>
    /// A finished trial as its feedback views see it.
    /// </summary>
    public class SimpleStimulusResponseTaskFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public SimpleStimulusResponseTaskTimingConfig timingConfig;
        /// <summary>
        /// Feedback checks this before isCorrect, so a timed-out trial shows the timed-out message.
        /// </summary>
        public bool timedOut;
        public bool isCorrect;
        public int selectedIndex;
        public bool isPractice;
        public ISimpleStimulusResponseFeedbackOptions feedbackOptions;
    }
}
