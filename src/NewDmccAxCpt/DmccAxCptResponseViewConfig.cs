using JALVOTIA.Core;
using NewMuri;
using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// The current trial with the stage's button texts, opacities, keys and feedback settings. Set
  /// by the task before each trial.
  /// </summary>
  public class DmccAxCptResponseViewConfig : ITaskViewConfig {
    public DmccAxCptItemConfig itemConfig;
    public DmccAxCptTimingConfig timingConfig;
    public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
    public float enabledButtonAlpha = 1f;
    public float disabledButtonAlpha = 0.25f;
    public string leftButtonText;
    public string rightButtonText;
    public MuriFeedbackSettings feedbackSettings;
  }
}
