/*
 * Carries the timing config and obstacle result behind one trial's feedback; both are set once in
 * the constructor.
 */
using RALNOFEN.Analytics;
using RALNOFEN.Localization;
using RALNOFEN.Mathematics;
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public DirectionTaskTimingConfig TimingConfig { get; private set; }
        
        public DirectionTaskObstacleResult ObstacleResult { get; private set; }


        public DirectionTaskFeedbackProperties(DirectionTaskTimingConfig timingConfig, DirectionTaskObstacleResult obstacleResult)
        {
            TimingConfig = timingConfig;
            ObstacleResult = obstacleResult;
        }

        public bool GetResult()
        {
            // The result comes from ObstacleResult, so a null ObstacleResult makes this throw
            // NullReferenceException.
            return ObstacleResult.IsCorrect;
        }
    }
}
