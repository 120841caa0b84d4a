/*
 * Shows and hides the Back2 container and serves as the trial feedback and lifecycle delegate.
 * Present and dismiss only toggle the container's active state and return false. The lifecycle
 * hooks are empty, and feedback finishes immediately by calling done without displaying anything.
 */
using System;
using EFMat;
using GameJolt;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Back2
{
    public class Back2TaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {
        private Back2TaskViewElements _elements { get { return Elements as Back2TaskViewElements; } }
        private Back2TaskViewConfig _config { get { return Config as Back2TaskViewConfig; } }

        /// <summary>
        /// Requires Elements to be Back2TaskViewElements with container assigned; otherwise
        /// _elements or container is null and this throws.
        /// </summary>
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

        #region ITaskTrialFeedback
        public void TrialWillRun(ITaskTrial trial)
        {
        }

        public void TrialDidRun(ITaskTrial trial)
        {
        }

        /// <summary>
        /// Completes at once with no visible feedback; a null done is tolerated by the
        /// null-conditional call.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            done?.Invoke(this);
        }
        #endregion

    }
}
