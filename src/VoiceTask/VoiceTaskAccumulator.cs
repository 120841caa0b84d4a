/*
 * Tallies voice-task trial outcomes into running counts. Each result increments TotalTrials and
 * then exactly one of TotalCorrect or TotalIncorrect, and TotalTimeouts too when the trial timed
 * out. The output object is created on the first AddResults, so Output returns null until a result
 * has been added.
 */
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;
using UnityEngine;

namespace VoiceTask
{
    public class VoiceTaskAccumulator : GeneralTaskAccumulator
    {
        private VoiceTaskAccumulatorOutput _accumulatorOutput;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (_accumulatorOutput == null)
            {
                _accumulatorOutput = new VoiceTaskAccumulatorOutput();
            }

            DoAddResults(taskTrialResult, trialOutput);
        }

        private void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = GtpHelper.CastToConcreteType<VoiceTaskTrialResult>(taskTrialResult);

            _accumulatorOutput.TotalTrials++;

            if (result.ObstacleResult.IsCorrect)
            {
                _accumulatorOutput.TotalCorrect++;
            }

            if (!result.ObstacleResult.IsCorrect)
            {
                _accumulatorOutput.TotalIncorrect++;
            }

            // A timed-out trial is still counted as correct or incorrect above, so TotalTimeouts
            // overlaps those two counts rather than adding a fourth category.
            if (result.ObstacleResult.TimedOut)
            {
                _accumulatorOutput.TotalTimeouts++;
            }

        }

        public override ITaskAccumulatorOutput Output()
        {
            return _accumulatorOutput;
        }

    }

    public class VoiceTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int TotalCorrect { get; set; }
        public int TotalIncorrect { get; set; }
        public int TotalTimeouts { get; set; }
        public int TotalTrials { get; set; }
    }
}
