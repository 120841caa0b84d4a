/*
 * Task-level view that shows and hides its container when presented or dismissed. It does nothing
 * around trial runs and hands control straight back from PresentTrialFeedback, so it draws no
 * feedback of its own.
 */
using System;
using EFMat;
using NewMuri;
using TaskPattern;
using Random = System.Random;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Chegss {
    public class ChegssTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate {
        private ChegssTaskViewElements _elements => Elements as ChegssTaskViewElements;
        private ChegssTaskViewConfig _config => Config as ChegssTaskViewConfig;

        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        protected override bool DoDismiss() {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        public void TrialWillRun(ITaskTrial trial) {
        }

        public void TrialDidRun(ITaskTrial trial) {
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
            // Calls done right away, before anything is shown.
            done?.Invoke(this);
        }
    }
}
