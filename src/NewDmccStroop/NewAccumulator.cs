/*
 * Tallies trial outcomes into a DmccStroopAccumulatorOutput. AddResults makes sure the output
 * object exists, then DoAddResults increments the trial count and exactly one of correct,
 * incorrect or no response. A timed-out trial counts only as no response, whatever isCorrect
 * holds; otherwise isCorrect decides between correct and incorrect. Output returns the same object
 * that the counters live in.
 */
using EFMat;
using TaskPattern;
using UnityEngine;


namespace NewDmccStroop
{
    public class DmccStroopAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalCorrect = 0;
        public int totalIncorrect = 0;
        public int totalNoResponse = 0;
        public int totalTrials = 0;
        public double minValueLog = 0;
        public double maxValueLog = 0;
        public double valueRange = 0;
        public double averageAbsoluteError = 0;
        public double averageDifference = 0;
    }

    public class DmccStroopAccumulator : EFMatAccumulator
    {
        DmccStroopTaskConfig _taskConfig;
        double totalAbsoluteError;
        double totalAverageDifference;

        /// <summary>
        /// Casts the base AccumulatorOutput on each access; this yields null unless that object is
        /// a DmccStroopAccumulatorOutput, which CreateOutputObject guarantees.
        /// </summary>
        DmccStroopAccumulatorOutput _output { get => AccumulatorOutput as DmccStroopAccumulatorOutput; }

        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            // Ensure the accumulator output has been instantiated. It should have been instantiated in the FSM, but
            // this is a safeguard.
            if (AccumulatorOutput == null) AccumulatorOutput = CreateOutputObject();
            
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            DmccStroopTaskTrialResult result = taskTrialResult as DmccStroopTaskTrialResult;

            // Example: a result with timedOut true and isCorrect true raises totalTrials and
            // totalNoResponse by one each, and leaves totalCorrect and totalIncorrect unchanged.
            _output.totalTrials++;
            
            _output.totalCorrect = result.timedOut ? _output.totalCorrect : 
                result.isCorrect ? _output.totalCorrect+1 : _output.totalCorrect;
            
            _output.totalIncorrect = result.timedOut ? _output.totalIncorrect : 
                !result.isCorrect ? _output.totalIncorrect+1 : _output.totalIncorrect;
            
            _output.totalNoResponse = result.timedOut ? _output.totalNoResponse+1 : _output.totalNoResponse;
        }

        /// <summary>
        /// Returns the concrete subclass so that the _output cast succeeds.
        /// </summary>
        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new DmccStroopAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output() {
            return _output;
        }

        public void SetTaskConfig(DmccStroopTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }
    }
}
