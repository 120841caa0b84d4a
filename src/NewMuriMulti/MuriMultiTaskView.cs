/*
 * Task-level view that only shows and hides its container; feedback finishes at once and the
 * lifecycle hooks do nothing.
 */
using TaskPattern;
using EFMat;
using System;

namespace NewMuriMulti {
  public class MuriMultiTaskView: GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate {

    private MuriMultiTaskViewElements _elements { get { return Elements as MuriMultiTaskViewElements; } }
    private MuriMultiTaskViewConfig _config { get { return Config as MuriMultiTaskViewConfig; } }

    /// <summary>
    /// Returns false here, whereas MuriMultiStimulusView returns true and calls PresentDone later.
    /// </summary>
    protected override bool DoPresent() {
      _elements.container.gameObject.SetActive(true);
      return false;
    }

    protected override bool DoDismiss() {
      _elements.container.gameObject.SetActive(false);
      return false;
    }

    public void TrialWillRun(ITaskTrial trial) {}
    public void TrialDidRun(ITaskTrial trial) {}

    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
      done?.Invoke(this);
    }
  }
}
