/*
 * Feedback data for one voice trial: the timing config and the obstacle result, whose IsCorrect
 * flag GetResult reports, so the result must be set.
 */
using TaskPattern;
using UnityEngine;

namespace VoiceTask
{
    public class VoiceTaskFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public VoiceTaskTimingConfig TimingConfig { get; private set; }
        public VoiceTaskObstacleResult ObstacleResult { get; private set; }

        public VoiceTaskFeedbackProperties(VoiceTaskTimingConfig timingConfig, VoiceTaskObstacleResult obstacleResult)
        {
            TimingConfig = timingConfig;
            ObstacleResult = obstacleResult;
        }

        public bool GetResult()
        {
            return ObstacleResult.IsCorrect;
        }
    }
}
