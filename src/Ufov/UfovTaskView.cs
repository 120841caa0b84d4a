/*
 * Top-level task view that only shows and hides its container. Its trial lifecycle hooks do
 * nothing. It reports feedback as finished at once, without showing any.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TaskPattern;
using EFMat;

namespace Ufov
{
    public class UfovTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {
        private UfovTaskViewElements _elements => Elements as UfovTaskViewElements;
        private UfovTaskViewConfig _config => Config as UfovTaskViewConfig;
        public UfovTaskViewElements GetElements => _elements;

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

        /// <summary>
        /// Calls done immediately with this view; nothing is displayed.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            if (done != null)
                done(this);
        }
    }
}
