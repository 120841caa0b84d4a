/*
 * Counts late responses during practice, and reports whether their number reached the remedial
 * threshold together with the median response time from the accumulator.
 */
namespace GoNoGo
{
    using TaskPattern;

    public class GoNoGoSimpleRTPracticeTask : GoNoGoSimpleRTTask, IPracticeTask, IAbortablePracticeTask
    {
        /// <summary>
        /// Goes up once for each trial judged Late. Nothing in this class resets it, so it covers
        /// the whole practice run.
        /// </summary>
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GoNoGoSimpleRTTaskTrialResult prevResult = base.EvaluateTrial(trial, trialOutput) as GoNoGoSimpleRTTaskTrialResult;

            // Only Late outcomes count toward failing practice. Correct, Invalid and any other
            // outcome leave the count unchanged.
            if (prevResult.EvaluatorOutput.responseEvalResult == GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Late)
            {
                practiceErrors++;
            }

            return prevResult;
        }

        protected int PracticeMissCount() => practiceErrors;

        protected virtual bool FailedPractice() =>
            PracticeMissCount() >= _taskConfig.PracticeErrorsForRemedial;

        public override ITaskOutput TaskOutput()
        {
            GoNoGoSimpleRTTaskAccumulatorOutput output = (GoNoGoSimpleRTTaskAccumulatorOutput)TaskAccumulator.Output();
            return new GoNoGoSimpleRTPracticeTaskOutput { failedPractice = FailedPractice(), medianResponseTime = output.MedianResponseTimesMS };
        }
    }
}
