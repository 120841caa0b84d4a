using System;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// The task's screen: shown while the task runs and hidden when it ends. Trial feedback is shown by
/// the response view, so this one completes at once.
/// </summary>
public class MuriStarterTaskView : GeneralTaskView, ITaskTrialFeedback {
    private CoreTaskViewElements _elements => Elements as CoreTaskViewElements;
    private MuriStarterTaskViewConfig _config => Config as MuriStarterTaskViewConfig;

    protected override bool DoPresent() {
        if (_elements != null) {
            _elements.gameObject.SetActive(true);
        }
        return false;
    }

    protected override bool DoDismiss() {
        if (_elements != null) {
            _elements.gameObject.SetActive(false);
        }
        return false;
    }

    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
        done?.Invoke(this);
    }
}
}
