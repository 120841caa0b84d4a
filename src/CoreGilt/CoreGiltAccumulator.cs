/*
 * Tallies each trial result into a CoreGiltAccumulatorOutput, both overall and for the difficulty
 * level of the stimulus the item configurator holds at that moment. AddResults creates the output
 * object on first use and then delegates to DoAddResults. SetConfigurator has to be called before
 * the first result arrives, because the per-difficulty step reads the configurator without a null
 * check.
 */
namespace CoreGilt {
    public class CoreGiltAccumulator : EFMat.EFMatAccumulator {
        // Task config if needed
        private CoreGiltTaskConfig _taskConfig;
        private CoreGiltItemConfigurator itemConfigurator;

        private CoreGiltAccumulatorOutput _output => AccumulatorOutput as CoreGiltAccumulatorOutput;

        /// <summary>
        /// Creates the output lazily, so a fresh accumulator starts with all counts at zero on its
        /// first result.
        /// </summary>
        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
            if (AccumulatorOutput == null) {
                AccumulatorOutput = CreateOutputObject();
            }
            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
            CoreGiltTaskTrialResult result = taskTrialResult as CoreGiltTaskTrialResult;

            // A timed-out trial counts only as no response; otherwise it counts as exactly one of
            // correct or incorrect, so correct + incorrect + noResponse always equals totalTrials.
            _output.totalTrials++;
            _output.totalCorrect = !result.timedOut && result.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect;
            _output.totalIncorrect = !result.timedOut && !result.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect;
            _output.totalNoResponse = result.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;

            // The difficulty comes from the stimulus the configurator currently holds, so this
            // must run before the configurator advances to the next trial.
            CoreGiltStimuliConfig stimConfig = itemConfigurator.Stim.trialConfig.stimulus;
            // For a difficulty not seen before, TryGetValue leaves stats as a zeroed struct, so
            // the counts start from 0.
            _output.perDifficultyStats.TryGetValue(stimConfig.difficulty, out var stats);
            stats.totalTrials++;
            stats.fragmentation = stimConfig.fragmentation;
            stats.totalCorrect = !result.timedOut && result.isCorrect ? stats.totalCorrect + 1 : stats.totalCorrect;
            stats.totalIncorrect = !result.timedOut && !result.isCorrect ? stats.totalIncorrect + 1 : stats.totalIncorrect;
            stats.totalNoResponse = result.timedOut ? stats.totalNoResponse + 1 : stats.totalNoResponse;
            // PerDifficultyStats is a struct copied out of the dictionary, so the changes only
            // persist once they are written back here.
            _output.perDifficultyStats[stimConfig.difficulty] = stats;
        }

        protected override EFMat.EFMatAccumulatorOutput CreateOutputObject() {
            return new CoreGiltAccumulatorOutput();
        }

        public override TaskPattern.ITaskAccumulatorOutput Output() {
            return _output;
        }

        public void SetTaskConfig(CoreGiltTaskConfig taskConfig) {
            _taskConfig = taskConfig;
        }

        public void SetConfigurator(CoreGiltItemConfigurator itemConfig) {
            itemConfigurator = itemConfig;
        }
    }
}
