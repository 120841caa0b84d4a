using EFMat;
using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// Practice: any wrong or missed answer fails it, so the remedial block after it runs.
    /// </summary>
    public class DmccStroopPracticeTask : DmccStroopTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as DmccStroopTaskTrialResult;
            if (!result.isCorrect) practiceErrors++;
            return result;
        }

        protected virtual bool FailedPractice()
        {
            return practiceErrors > 0;
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput { failedPractice = FailedPractice() };
        }
    }
}
