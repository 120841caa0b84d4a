/*
 * Tallies per-trial outcomes into a ChegssAccumulatorOutput. AddResults creates the output lazily
 * on first use, then DoAddResults casts the result and updates the overall totals. The item
 * configurator must be set through SetConfigurator before any results arrive, because DoAddResults
 * reads its current Stim.
 */
using EFMat;
using LightJson;
using TaskPattern;
using UnityEngine;

namespace Chegss
{
    public class ChegssAccumulator : EFMatAccumulator
    {
        ChegssTaskConfig _taskConfig;
        ChegssItemConfigurator itemConfigurator;

        /// <summary>
        /// Typed view of the base AccumulatorOutput, which is null if that object is some other
        /// output type.
        /// </summary>
        ChegssAccumulatorOutput _output => AccumulatorOutput as ChegssAccumulatorOutput;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (AccumulatorOutput == null)
            {
                AccumulatorOutput = CreateOutputObject();
            }
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var trialResult = taskTrialResult as ChegssTaskTrialResult;

            _output.totalTrials++;
            // A timed-out trial counts only as no response, whatever isCorrect says. Otherwise
            // exactly one of correct or incorrect goes up.
            _output.totalCorrect = !trialResult.timedOut && trialResult.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = !trialResult.timedOut && !trialResult.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            _output.totalNoResponse = trialResult.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;

            var trialConfig = itemConfigurator.Stim.trialConfig.stimulus;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new ChegssAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }

        public void SetTaskConfig(ChegssTaskConfig taskConfig) { this._taskConfig = taskConfig; }
        public void SetConfigurator(ChegssItemConfigurator itemConfig) { this.itemConfigurator = itemConfig; }
    }
}
