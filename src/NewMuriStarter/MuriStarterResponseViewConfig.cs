using JALVOTIA.Core;
using NewMuri;
using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// The current trial's two choices, with the feedback, button alpha and keyboard settings of the
/// stage. Set by the task before each trial.
/// </summary>
public class MuriStarterResponseViewConfig : ITaskViewConfig {
    public MuriStarterItemConfig itemConfig;
    public MuriStarterTimingConfig timingConfig;
    public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
    public MuriFeedbackSettings feedbackSettings;
    public float enabledButtonAlpha = 1f;
    public float disabledButtonAlpha = 0.25f;
}
}
