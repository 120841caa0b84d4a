/*
 * Tallies each trial's outcome into one running output object that the summary logger reads later.
 * The output object is created on the first AddResults call, so Output returns null until a trial
 * result has been added.
 */
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskAccumulator : GeneralTaskAccumulator
    {
        private DirectionTaskAccumulatorOutput _accumulatorOutput;
        
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (_accumulatorOutput == null)
            {
                _accumulatorOutput = new DirectionTaskAccumulatorOutput();
            }
            
            DoAddResults(taskTrialResult, trialOutput);
        }

        private void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            DirectionTaskTrialResult taskResult = GtpHelper.CastToConcreteType<DirectionTaskTrialResult>(taskTrialResult);

            // Each trial counts once here, and exactly one of TotalCorrect or TotalIncorrect
            // follows, so those two always add up to TotalTrials.
            _accumulatorOutput.TotalTrials += 1;

            if (taskResult.isCorrect)
            {
                _accumulatorOutput.TotalCorrect += 1;
            }

            if (!taskResult.isCorrect)
            {
                _accumulatorOutput.TotalIncorrect += 1;
            }

            // Timeouts are counted separately, so a timed-out trial marked incorrect adds to both
            // TotalIncorrect and TotalTimeouts.
            if (taskResult.timedOut)
            {
                _accumulatorOutput.TotalTimeouts += 1;
            }
        }
        
        public override ITaskAccumulatorOutput Output()
        {
            return _accumulatorOutput;
        }

    }
}
