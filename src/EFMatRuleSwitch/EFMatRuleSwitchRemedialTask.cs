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
    /// A remedial task generator. Inherits from EFMatRuleSwitchPracticeTask and implements IRemedialTask protocol.
    /// </summary>
    public class EFMatRuleSwitchRemedialTask: EFMatRuleSwitchPracticeTask, IRemedialTask
    {
        /// <summary>
        /// When the remedial task fails, it does not do anything (does not repeat itself).
        /// </summary>
        protected override bool FailedPractice()
        {
            // Always false, so a remedial run never asks for a further retry, whatever its miss
            // count.
            return false;
        }
        
        
        protected bool isPractice = false; //If it's in the PracticeTask part

        /// <summary>
        /// The first trial's pretrial is held until the ready button is pressed; every later trial
        /// runs the base pretrial straight away.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial)
        {
            //There is a remedial task generator for each practice task (single, mixed)
            TaskPattern.SimpleSequenceAlgorithm alg = this.Algorithm as TaskPattern.SimpleSequenceAlgorithm;
            var taskName = alg.GetValue();
            Debug.Log(this._itemConfigurator.trialIndex);
            Debug.Log(isPractice);
            //On the first trial, shows RemedSplashScreen
            if (this._itemConfigurator.trialIndex == 0)
            {
                Debug.Log("true");
                EFMatRemedialSplashViewElements viewElements = (TaskViewPresenter.TaskView as EFMatCongruencyTaskView).GetElements.remedialSplashViewElements;
                Debug.Log(viewElements);
                viewElements.container.gameObject.SetActive(true);
                // The listener captures this trial, so the click resumes exactly the trial that
                // was held.
                viewElements.readyButton.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ReadyButtonClicked(trial);
                });
                
            }

            else
            {
                base.DoPretrial(trial);

            }
           
        }
    }
}
