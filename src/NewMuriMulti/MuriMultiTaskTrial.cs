/*
 * Trial for the multi-item task. It wraps each response output in a MindWanderingTrialOutput,
 * which MuriMultiTask.EvaluateTrial requires, and its keyboardInputConfig is set by
 * MuriMultiTask.NextTrial.
 */
using JALVOTIA.Core;
using NewMuri;
using TaskPattern;


namespace NewMuriMulti {
  public class MuriMultiTaskTrial: CoreTaskTrial {
    private CoreTaskTrialConfig _config { get { return Config as CoreTaskTrialConfig; } }
    private MindWanderingElement _mwElement;

    public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;

    protected override ITaskTrialOutput ConstructTrialOutput(ITaskResponseOutput responseOutput) {
      return new MindWanderingTrialOutput() {
        responseOutput = responseOutput,
      };
    }

  }
}
