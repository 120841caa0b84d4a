/*
 * Tallies a run's trial results for the summary: each trial adds to the total, then to exactly one
 * of timed out, correct or incorrect. Reaction times are summed only for answered trials with a
 * non-negative time, so the mean skips timed-out trials.
 */
using SimpleStimulusResponse.Task.Task;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Logging
{
    /// <summary>
    /// Counts a run's trials. A timed-out trial counts only as no response.
    /// </summary>
    public class SimpleStimulusResponseTaskAccumulator : GeneralTaskAccumulator
    {
        private SimpleStimulusResponseTaskConfig _taskConfig;
        private SimpleStimulusResponseTaskAccumulatorOutput _output = new SimpleStimulusResponseTaskAccumulatorOutput();

        public void SetTaskConfig(SimpleStimulusResponseTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as SimpleStimulusResponseTaskTrialResult;
            // Results of any other type are ignored and not counted at all.
            if (result == null) { return; }

            _output.totalTrials++;
            if (result.timedOut)
            {
                _output.totalTimedOut++;
                return;
            }

            if (result.isCorrect) { _output.totalCorrect++; }
            else { _output.totalIncorrect++; }

            // A negative reaction time leaves the trial out of the mean but still in the correct
            // or incorrect count; for example, times of 300 and 500 over two trials sum to 800 and
            // give a mean of 400.
            double reactionTime = GeneralTaskTrialLogger.CalculateReactionTime(result.responseStartTime, result.responseTime, false);
            if (reactionTime >= 0)
            {
                _output.reactionTimeSum += reactionTime;
                _output.reactionTimeCount++;
            }
        }

        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }
    }

    public class SimpleStimulusResponseTaskAccumulatorOutput : GeneralTaskAccumulatorOutput
    {
        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        public int totalTimedOut;
        public double reactionTimeSum;
        public int reactionTimeCount;

        /// <summary>Milliseconds; -1 without an answered trial.</summary>
        public double MeanReactionTime => reactionTimeCount == 0 ? -1 : reactionTimeSum / reactionTimeCount;
    }
}
