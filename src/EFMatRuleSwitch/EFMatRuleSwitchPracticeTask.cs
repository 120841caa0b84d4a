using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using RelentlessScripting.UI;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// A practice task generator for single and mixed trials. Tracks the number of errors (misses) in practice items.
    /// Inherits from EFMatRuleSwitchTask and implements an additional two protocols - IPracticeTask and IAbortablePracticeTask.
    /// </summary>
    public class EFMatRuleSwitchPracticeTask : EFMatRuleSwitchTask, TaskPattern.IPracticeTask, TaskPattern.IAbortablePracticeTask
    {
        /// <summary>
        /// Adds a miss for every incorrect trial after the base evaluation. The base must return an
        /// EFMatRuleSwitchTaskTrialResult, or the cast gives null and reading isCorrect throws.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, TaskPattern.ITaskTrialOutput trialOutput)
        {
            EFMatRuleSwitchTaskTrialResult result = base.EvaluateTrial(trial, trialOutput) as EFMatRuleSwitchTaskTrialResult;
            if (!result.isCorrect)  {
                practiceErrors++;
            }
            return result;
        }
        
        /// <summary>
        /// Nothing in this class resets it, so it totals the misses of every trial this task
        /// instance evaluates.
        /// </summary>
        protected int practiceErrors = 0;
        
        //Counts the number of errors in the practice task
        protected int PracticeMissCount()
        {
            return this.practiceErrors;
        }

        //When the practice tasks are completed, outputs failedPractice based on miss count
        protected virtual bool FailedPractice()
        {
            // Default rule uses the mixed limit; the single, mixed and remedial subclasses each
            // override it.
            return PracticeMissCount() >= _taskConfig.mixedPracticeErrorsForRemedial;
        }
        
        //Returns TaskOutput and whether or not the practice tasks need to be repeated
        public override TaskPattern.ITaskOutput TaskOutput()
        {
            // failedPractice is computed when the output is requested, so it reflects only the
            // misses counted up to that call.
            return new EFMatTaskOutput()
            {
                failedPractice = FailedPractice()
            };
        }

        protected bool dfd = true;

        //How to run the preTrial display
        protected override void DoPretrial(ITaskTrial trial)
        {
            base.DoPretrial(trial);
        }

        /// <summary>
        /// Hides the ready screen and drops its runtime listeners first, so a later showing cannot
        /// fire this twice, and only then runs the pretrial that was held back.
        /// </summary>
        protected void ReadyButtonClicked(ITaskTrial trial)
        {
            EFMatRemedialSplashViewElements remedViewElements = (TaskViewPresenter.TaskView as EFMatCongruencyTaskView).GetElements.remedialSplashViewElements;
            remedViewElements.container.gameObject.SetActive(false);
            remedViewElements.readyButton.GetComponent<Button>().onClick.RemoveAllListeners();
            base.DoPretrial(trial);
        }
    }
}
