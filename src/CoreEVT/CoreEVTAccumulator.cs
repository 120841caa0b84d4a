/*
 * Counts trial outcomes into a CoreEVTAccumulatorOutput. AddResults creates the output object on
 * first use, then DoAddResults casts the result and raises the total plus exactly one of the
 * correct, incorrect or no-response counters. DoAddResults also reads the item configurator's
 * current stimulus, so SetConfigurator must be called before the first result arrives.
 */
using TaskPattern;
using UnityEngine.Assertions;
using EFMat;


namespace CoreEVT
{
    public class CoreEVTAccumulator : EFMatAccumulator
    {
        private CoreEVTTaskConfig _taskConfig;
        private CoreEVTItemConfigurator itemConfigurator;
        
        /// <summary>
        /// The base AccumulatorOutput viewed as the EVT type; it stays null until AddResults has
        /// created the object.
        /// </summary>
        private CoreEVTAccumulatorOutput _output => AccumulatorOutput as CoreEVTAccumulatorOutput;
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The output is built lazily, so an accumulator that never receives a result reports a
            // null Output().
            if (AccumulatorOutput == null)
            {
                AccumulatorOutput = CreateOutputObject();
            }
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var trialResult = taskTrialResult as CoreEVTTaskTrialResult;
            // Each trial lands in exactly one bucket and timing out wins: timedOut=true with
            // isCorrect=true adds only to totalNoResponse, while timedOut=false with
            // isCorrect=false adds to totalIncorrect.
            _output.totalTrials++;
            _output.totalCorrect = (!trialResult.timedOut && trialResult.isCorrect) ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = (!trialResult.timedOut && !trialResult.isCorrect) ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            _output.totalNoResponse = trialResult.timedOut ?  _output.totalNoResponse + 1 : _output.totalNoResponse;

            // Walks configurator → Stim → trialConfig, so the configurator, its Stim and the
            // current trial must all be non-null when a result is added.
            var stimulus = itemConfigurator.Stim.trialConfig.stimulus;

        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new CoreEVTAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }

        public void SetTaskConfig(CoreEVTTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }

        public void SetConfigurator(CoreEVTItemConfigurator itemConfig)
        {
            itemConfigurator = itemConfig;
        }

    }
}
