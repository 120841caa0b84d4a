/*
 * Practice and remedial variants of the Chegss task count wrong trials as each trial is evaluated
 * and report through the task output whether practice failed. The task-only variant adds only the
 * IPracticeTask marker.
 */
using TaskPattern;

namespace Chegss {
    public class ChegssPracticeTask : ChegssTask, IPracticeTask, IAbortablePracticeTask {
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
            // Evaluation itself stays with the base task; the cast expects the base to return a
            // ChegssTaskTrialResult.
            var result = (ChegssTaskTrialResult) base.EvaluateTrial(trial, trialOutput);
            if (!result.isCorrect) {
                practiceErrors++;
            }
            return result;
        }

        /// <summary>
        /// One error fails practice. The remedial task overrides this.
        /// </summary>
        protected virtual bool FailedPractice() => practiceErrors >= 1;

        public override ITaskOutput TaskOutput() => new EFMat.EFMatTaskOutput { failedPractice = FailedPractice() };
    }

    public class ChegssRemedialTask : ChegssPracticeTask, IRemedialTask {
        /// <summary>
        /// Remedial rounds never report failed practice.
        /// </summary>
        protected override bool FailedPractice() => false;
    }

    public class ChegssTaskOnlyTask : ChegssTask, IPracticeTask {
    }
}
