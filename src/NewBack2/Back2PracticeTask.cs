using EFMat;
using JALVOTIA.Core;
using TaskPattern;

namespace NewBack2
{
    /// <summary>
    /// Practice: any wrong or missed answer fails it, so the remedial block after it runs.
    /// </summary>
    public class Back2PracticeTask : Back2Task, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as Back2TaskTrialResult;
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

    /// <summary>
    /// Remedial practice; it never fails itself.
    /// </summary>
    public class Back2RemedialTask : Back2PracticeTask, IRemedialTask
    {
        protected override bool FailedPractice()
        {
            return false;
        }
    }
}
