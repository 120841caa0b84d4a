using TaskPattern;

namespace NewMuriHub {
    /// <summary>
    /// Waits for the Start button up to the hub's trial timeout (none at 0).
    /// </summary>
    public class MuriHubResponder : GeneralTaskResponder {
        private MuriHubResponderConfig _config => Config as MuriHubResponderConfig;

        protected override bool CanTimeout() {
            return _config?.timingConfig != null && _config.timingConfig.trialTimeoutTime > 0;
        }

        protected override float TimeoutDurationInSeconds() {
            return (float)_config.timingConfig.trialTimeoutTime;
        }
    }

    public class MuriHubResponderConfig : GeneralTaskResponderConfig {
        public new MuriHubTimingConfig timingConfig;
    }
}
