/*
 * Outer Stroop task view. It shows or hides its container on present and dismiss, both of which
 * return false. Its trial lifecycle hooks are empty, and it completes trial feedback at once by
 * invoking done with itself.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using TaskPattern;
using CoreTP;
using EFMat;

namespace NewDmccStroop
{
    public class DmccStroopTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {

        private DmccStroopTaskViewElements _elements { get { return Elements as DmccStroopTaskViewElements; } }
        private DmccStroopTaskViewConfig _config { get { return Config as DmccStroopTaskViewConfig; } }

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
        /// Draws nothing here; the stimulus view's PresentTrialFeedback clears the stimulus and
        /// shows the focus.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            done?.Invoke(this);
        }
    }
}
