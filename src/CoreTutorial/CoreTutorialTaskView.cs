/*
 * Shows and hides the tutorial view by switching its elements' container on and off; the trial
 * lifecycle callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using EFMat;
using CoreTro;

namespace CoreTutorial
{
    public class CoreTutorialTaskView : GeneralTaskView, ITrialLifecycleDelegate
    {
        /// <summary>
        /// The `as` cast gives null when Elements is not a CoreTutorialTaskViewElements, and
        /// DoPresent and DoDismiss would then throw on reaching container.
        /// </summary>
        private CoreTutorialTaskViewElements _elements { get { return (Elements as CoreTutorialTaskViewElements); } }
        private CoreTutorialTaskViewConfig _config { get { return (Config as CoreTutorialTaskViewConfig); } }
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        public void TrialWillRun(ITaskTrial trial)
        {

        }

        public void TrialDidRun(ITaskTrial trial)
        {
            
        }
    }
}
