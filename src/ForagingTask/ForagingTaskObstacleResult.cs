/*
 * Immutable pair of flags for one trial: whether the selection was correct and whether it timed
 * out.
 */
using Newtonsoft.Json;

namespace ForagingTask
{
    public class ForagingTaskObstacleResult
    {
        public bool IsCorrect { get; private set; }
        public bool TimedOut { get; private set; }


        public ForagingTaskObstacleResult(bool isCorrect, bool timedOut)
        {
            IsCorrect = isCorrect;
            TimedOut = timedOut;
        }
    }
}
