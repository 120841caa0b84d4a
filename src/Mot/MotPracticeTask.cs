/*
 * Counts incorrect practice trials and reports practice as failed once two or more were missed.
 * The verdict goes out in the task output.
 */
using TaskPattern;

namespace Mot
{
    // Practice task implementation
    public class MotPracticeTask : MotTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors = 0;
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // The base evaluation must return a MotTaskTrialResult, since isCorrect is read from
            // the cast result.
            var result = base.EvaluateTrial(trial, trialOutput) as MotTaskTrialResult;
            // Each incorrect trial adds one; for example wrong, right, wrong gives 2, which makes
            // FailedPractice true.
            if (!result.isCorrect)
                practiceErrors++;
            return result;
        }

        protected int PracticeMissCount() => practiceErrors;

        protected virtual bool FailedPractice() => PracticeMissCount() >= 2;
        
        /// <summary>
        /// The verdict is computed when the output is requested, so it reflects every trial
        /// evaluated up to then.
        /// </summary>
        public override ITaskOutput TaskOutput() => new EFMat.EFMatTaskOutput() { failedPractice = FailedPractice()};
    }
}
