/*
 * Bundles the timing config and obstacle result passed to the response view's trial feedback;
 * GetResult reports the obstacle result's IsCorrect.
 */
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public ForagingTaskTimingConfig TimingConfig { get; private set; }
        public ForagingTaskObstacleResult ObstacleResult { get; private set; }

        public ForagingTaskFeedbackProperties(
            ForagingTaskTimingConfig timingConfig, ForagingTaskObstacleResult obstacleResult)
        {
            TimingConfig = timingConfig;
            ObstacleResult = obstacleResult;
        }

        public bool GetResult() => ObstacleResult.IsCorrect;
    }
}
