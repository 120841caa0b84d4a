using TaskPattern;

namespace Ufov
{
    public class UfovResponder : GeneralTaskResponder
    {
        private UfovResponderConfig _config => Config as UfovResponderConfig;

        protected override bool CanTimeout() => true;

        /// <summary>
        /// Falls back to 15 seconds when no timing config is set.
        /// </summary>
        protected override float TimeoutDurationInSeconds() =>
            _config?.timingConfig != null ? _config.timingConfig.trialTimeoutTime : 15;

        protected override void OnTimeout()
        {
            (TaskView as UfovResponseView)?.HandleTimeout();
        }

        protected override void DoFinishBegin()
        {
            base.DoFinishBegin();
            (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        /// <summary>
        /// The selections are -1 when the view gives none; responseTime is -1 on a timeout.
        /// </summary>
        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            var responseView = sender as UfovResponseView;
            var output = ConstructBaseOutput<UfovResponderOutput>(sender);
            output.selectedFocus = responseView == null ? -1 : responseView.SelectedFocus;
            output.selectedTarget = responseView == null ? -1 : responseView.SelectedTarget;
            output.selectedTargetLocation = responseView == null ? "None" : responseView.SelectedTargetLocation;
            output.responseTime = _noResponseTimeout || responseView == null ? -1 : responseView.ResponseTime;
            return output;
        }
    }

    /// <summary>
    /// Responder settings; timingConfig (the base field) supplies the trial timeout in seconds.
    /// </summary>
    public class UfovResponderConfig : GeneralTaskResponderConfig
    {
    }

    /// <summary>
    /// selectedFocus is 0 or 1 and selectedTarget a spoke 0..7, each -1 when not chosen.
    /// responseTime is an Epoch.Time stamp or -1.
    /// </summary>
    public class UfovResponderOutput : GeneralTaskResponderOutput
    {
        public int selectedFocus = -1;
        public int selectedTarget = -1;
        public string selectedTargetLocation;
        public double responseTime;
    }
}
