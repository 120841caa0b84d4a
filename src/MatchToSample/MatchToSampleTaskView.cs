/*
 * Task-level view that only shows and hides its container on present and dismiss. Its trial
 * lifecycle hooks do nothing, and its trial feedback reports completion at once, so it adds no
 * wait to the feedback step.
 */
using System;
using EFMat;
using TaskPattern;
using UnityEngine;
using JALVOTIA.Core;

namespace MatchToSample {
    public class MatchToSampleTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate {
        MatchToSampleTaskViewElements _elements => Elements as MatchToSampleTaskViewElements;

        MatchToSampleTaskViewConfig _config => Config as MatchToSampleTaskViewConfig;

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
            done?.Invoke(this);
        }
    }
}
