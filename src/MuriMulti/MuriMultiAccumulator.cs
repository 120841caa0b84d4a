/*
 * Counts trial outcomes for the summary. Each added result raises the trial total and one of
 * correct, incorrect or no-response. The output object is created on the first AddResults if none
 * exists, and Output returns that same object.
 */
using UnityEngine;
using TaskPattern;
using RALNOFEN.Utility;
using EFMat;

namespace MuriMulti
{
    public class MuriMultiAccumulator : EFMatAccumulator
    {
        private MuriMultiTaskConfig _taskConfig;
        /// <summary>
        /// Typed view of the base output; the as-cast gives null if AccumulatorOutput is of another
        /// type.
        /// </summary>
        private MuriMultiAccumulatorOutput _output
        {
            get { return AccumulatorOutput as MuriMultiAccumulatorOutput; }
        }
        private double totalAbsoluteError;
        private double totalAverageDifference;
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Creates the output lazily so DoAddResults always has an object to increment.
            if (AccumulatorOutput == null) { AccumulatorOutput = CreateOutputObject(); }
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            MuriMultiTaskTrialResult trialResult = taskTrialResult as MuriMultiTaskTrialResult;
          
            _output.totalTrials++;
 
            // A timed-out trial counts only as no-response, whatever its isCorrect flag. With
            // timedOut false, isCorrect true adds to totalCorrect and false adds to
            // totalIncorrect, so the three counts sum to totalTrials.
            _output.totalCorrect = (trialResult.timedOut) ? _output.totalCorrect : (trialResult.isCorrect) ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = (trialResult.timedOut) ? _output.totalIncorrect : (!trialResult.isCorrect) ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            _output.totalNoResponse = (trialResult.timedOut) ? _output.totalNoResponse + 1 : _output.totalNoResponse;
            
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
