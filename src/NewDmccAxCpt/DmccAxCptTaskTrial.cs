/*
 * Trial that can show a mind-wandering prompt after its sequence. IsTrialDone reports done only
 * when the config uses no elements; otherwise ContinueTrial presents the prompt, built from the
 * first element config. When the prompt is answered, MindWanderingDone copies its start time, end
 * time and selection into the MindWanderingTrialOutput this class constructs, dismisses it and
 * finishes the trial.
 */
using NewMuri;
using JALVOTIA.Core;

namespace NewDmccAxCpt {
  public class DmccAxCptTaskTrial : CoreTaskTrial {

		/// <summary>
		/// Created once and reused by later trials.
		/// </summary>
		private MindWanderingElement _mwElement;

		public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;

    private DmccAxCptTaskTrialConfig _config {
      get => Config as DmccAxCptTaskTrialConfig;
    }

    protected override bool IsTrialDone() {
      return !_config.UsesElements;
    }

    protected override void ContinueTrial() {
      ShowMindWanderingElement();
    }

    private void ShowMindWanderingElement() {
      var viewElements = _config.ViewElementsProvider.ViewElementsWithKey("mw") as MindWanderingViewElements;

      if (_mwElement == null) {
        _mwElement = new MindWanderingElement();
      }

      _mwElement.SetElements(viewElements);
      // Only the first element config is used, so TrialElementConfigs needs at least one entry;
      // key labels are off when no keyboard config was set.
      _mwElement.SetConfig(new MindWanderingElementConfig() {
        jsonConfig = _config.TrialElementConfigs[0],
        keyboardInputConfig = new NewGeneralTaskResponseKeyboardInputConfig { keyLabelsEnabled = keyboardInputConfig != null && keyboardInputConfig.keyLabelsEnabled }
      });
      _mwElement.SetEventHandler(MindWanderingDone);
      _mwElement.Present();
    }

    private void MindWanderingDone(CoreTrialElementView sender) {
      var taskTrialOutput = _trialOutput as MindWanderingTrialOutput;

      if (taskTrialOutput == null) { return; }

      taskTrialOutput.startTime = _mwElement.startTime;
      taskTrialOutput.endTime = _mwElement.endTime;
      taskTrialOutput.selectedNum = _mwElement.SelectedIntValue();
      _mwElement.Dismiss();

      RunFinished(_trialOutput);
    }

    protected override TaskPattern.ITaskTrialOutput ConstructTrialOutput(CoreSequence.ITrialSequenceOutput sequenceOutput) {
      return new MindWanderingTrialOutput {
        sequenceOutput = sequenceOutput,
      };
    }
  }
}
