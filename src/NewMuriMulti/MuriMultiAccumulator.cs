/*
 * Tallies trial outcomes into a MuriMultiAccumulatorOutput. AddResults creates the output object
 * on first use and then hands each result to DoAddResults, which casts it to
 * MuriMultiTaskTrialResult and updates the counters. Output returns that same object, so the
 * totals grow across every call.
 */
using EFMat;
using JALVOTIA.Core;
using NewMuriMulti;
using TaskPattern;

namespace NewMuriMulti
{
    public class MuriMultiAccumulator : EFMatAccumulator
    {

        private MuriMultiAccumulatorOutput _output => AccumulatorOutput as MuriMultiAccumulatorOutput;

        private MuriMultiTaskConfig _taskConfig;

        private double totalAbsoluteError = 0;
        private double totalAverageDifference = 0;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The output is created lazily, so the first AddResults works even if nothing set
            // AccumulatorOutput earlier.
            if (AccumulatorOutput == null) AccumulatorOutput = CreateOutputObject();
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as MuriMultiTaskTrialResult;
            _output.totalTrials += 1;
            // A timed-out trial counts only as no response. For example, timedOut true with
            // isCorrect false adds 1 to totalTrials and totalNoResponse, but not to
            // totalIncorrect.
            _output.totalCorrect = result.timedOut ? _output.totalCorrect : result.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = result.timedOut ? _output.totalIncorrect : !result.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            _output.totalNoResponse = result.timedOut ?  _output.totalNoResponse + 1 : _output.totalNoResponse;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new MuriMultiAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }

        public void SetTaskConfig(MuriMultiTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }

    }
}
