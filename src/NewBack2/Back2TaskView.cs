/*
 * Outer task view that shows its container on present and hides it on dismiss. Its trial lifecycle
 * hooks do nothing, and its feedback step adds no delay of its own.
 */
using System;
using EFMat;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;

namespace NewBack2
{
    public class Back2TaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {
        private Back2TaskViewElements _elements
        {

            get { return Elements as Back2TaskViewElements; }

        }

        private Back2TaskViewConfig _config
        {
            get { return Config as Back2TaskViewConfig; }
        }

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

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // Invokes done at once with this view, so the trial goes on without waiting here.
            done?.Invoke(this);
        }
    }

    public class Back2TaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
