using EFMat;
using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// Practice: a wrong or missed probe answer fails it, so the remedial block after it runs.
  /// </summary>
  public class DmccAxCptPracticeTask : DmccAxCptTask, IPracticeTask, IAbortablePracticeTask {
    protected int practiceErrors;

    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
      var result = base.EvaluateTrial(trial, trialOutput) as DmccAxCptTaskTrialResult;
      if (!result.isCorrect) { practiceErrors++; }
      return result;
    }

    protected virtual bool FailedPractice() {
      return practiceErrors > 0;
    }

    public override ITaskOutput TaskOutput() {
      return new EFMatTaskOutput { failedPractice = FailedPractice() };
    }
  }

  /// <summary>
  /// Remedial practice; it never fails itself.
  /// </summary>
  public class DmccAxCptRemedialTask : DmccAxCptPracticeTask, IRemedialTask {
    protected override bool FailedPractice() {
      return false;
    }
  }
}
