/*
 * Counts trial outcomes for a match-to-sample run into a totals object. AddResults creates that
 * object on the first call through CreateOutputObject and then hands each result to DoAddResults.
 * DoAddResults adds one to the trial total and to exactly one of correct, incorrect or
 * no-response. DoAddResults also reads the item configurator's current stimulus, so
 * SetConfigurator must be called before the first result arrives.
 */
using UnityEngine;

namespace MatchToSample
{
    public class MatchToSampleAccumulator : EFMat.EFMatAccumulator
    {
        MatchToSampleTaskConfig _taskConfig;
        MatchToSampleItemConfigurator itemConfigurator;
        /// <summary>
        /// A typed view of the base AccumulatorOutput; it is null until the output exists, or when
        /// the output is of another type.
        /// </summary>
        private MatchToSampleAccumulatorOutput _output
        {
            get
            {
                return this.AccumulatorOutput as MatchToSampleAccumulatorOutput;
            }
        }
        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            // Creating the output lazily means every counter starts at zero on the first result.
            if (AccumulatorOutput == null)
            {
                AccumulatorOutput = CreateOutputObject();
            }
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            // This is a soft cast, so a result of another type becomes null and the field reads
            // below throw.
            var output = taskTrialResult as MatchToSampleTaskTrialResult;

            _output.totalTrials++;
            // A timeout overrides correctness: a trial with timedOut true and isCorrect true only
            // raises totalNoResponse. This keeps correct, incorrect and no-response summing to
            // totalTrials.
            _output.totalCorrect = (!output.timedOut && output.isCorrect) ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = (!output.timedOut && !output.isCorrect) ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            _output.totalNoResponse = output.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;

            var difficulty = itemConfigurator.Stim.trialConfig.stimulus;

        }
        protected override EFMat.EFMatAccumulatorOutput CreateOutputObject()
        {
            return new MatchToSampleAccumulatorOutput();
        }
        public override TaskPattern.ITaskAccumulatorOutput Output()
        {
            return _output;
        }
        public void SetTaskConfig(MatchToSampleTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }
        public void SetConfigurator(MatchToSampleItemConfigurator itemConfig)
        {
            itemConfigurator = itemConfig;
        }
    }
}
