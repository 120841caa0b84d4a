/*
 * Counts trial outcomes for the Stroop task. AddResults creates the output object through
 * CreateOutputObject the first time it runs, then passes each trial to DoAddResults. DoAddResults
 * casts the result and updates the total, correct, incorrect and no-response counters on that one
 * shared output. Output returns that same instance. A timed-out trial counts only toward
 * no-response and never toward correct or incorrect.
 */
using EFMat;
using TaskPattern;

namespace DmccStroop
{
    public class DmccStroopAccumulator : EFMatAccumulator
    {
        private DmccStroopTaskConfig _taskConfig;

        /// <summary>
        /// Casts AccumulatorOutput with as, so this is null until AddResults has run once; calling
        /// Output() before any trial returns null.
        /// </summary>
        private DmccStroopAccumulatorOutput _output => AccumulatorOutput as DmccStroopAccumulatorOutput;

        private double totalAbsoluteError;
        private double totalAverageDifference;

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
            var res = taskTrialResult as DmccStroopTaskTrialResult;
            _output.totalTrials += 1;
            _output.totalCorrect = res.timedOut ? _output.totalCorrect : (res.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect);
            _output.totalIncorrect = res.timedOut ? _output.totalIncorrect : (!res.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect);
            _output.totalNoResponse = res.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new DmccStroopAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }

        public void SetTaskConfig(DmccStroopTaskConfig taskConfig)
        {
            _taskConfig = taskConfig;
        }
    }

    public class DmccStroopAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int totalTrials;

        public double minValueLog;
        public double maxValueLog;
        public double valueRange;

        public double averageAbsoluteError;
        public double averageDifference;
    }
}
