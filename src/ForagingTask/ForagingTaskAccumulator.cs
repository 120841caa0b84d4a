/*
 * Tallies per-trial outcomes of the foraging task into one ForagingTaskAccumulatorOutput. Each
 * AddResults call casts the result to ForagingTaskTrialResult and bumps the counters, and Output
 * hands back that same object.
 */
using RALNOFEN.Parameters;
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskAccumulator : GeneralTaskAccumulator
    {
        private ForagingTaskAccumulatorOutput _accumulatorOutput;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The output is created on the first result, so Output returns null if no trial was
            // ever added.
            if (_accumulatorOutput == null)
            {
                _accumulatorOutput = new ForagingTaskAccumulatorOutput();
            }
            DoAddResults(taskTrialResult, trialOutput);
        }
        private void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var trialResult = taskTrialResult.CastToConcreteType<ForagingTaskTrialResult>();

            _accumulatorOutput.TotalTrials++;

            // The correct and incorrect branches are exclusive, so TotalCorrect + TotalIncorrect
            // always equals TotalTrials.
            if (trialResult.isCorrect)
            {
                _accumulatorOutput.TotalCorrect++;
            }
            if (!trialResult.isCorrect)
            {
                _accumulatorOutput.TotalIncorrect++;
            }
            // Timeouts are counted on their own, so a timed-out trial is also counted as correct
            // or incorrect.
            if (trialResult.timedOut)
            {
                _accumulatorOutput.TotalTimeouts++;
            }
        }
        public override ITaskAccumulatorOutput Output()
        {
            return _accumulatorOutput;
        }
    }
}
