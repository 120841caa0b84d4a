using System;
using TaskPattern;

namespace NewMuriHub {
    /// <summary>
    /// One part of the hub: its card and Start button, then, when Start came before the timeout,
    /// the part itself; the trial is done when the part is (PartQuit: it was quit).
    /// </summary>
    public class MuriHubTaskTrial : GeneralTaskTrial {
        private MuriHubTaskTrialConfig _config => Config as MuriHubTaskTrialConfig;

        public bool PartQuit { get; private set; }

        protected override void PreparePresentStimulus() {
            PartQuit = false;
        }

        protected override bool IsTrialDone() {
            var responder = ((_trialOutput as GeneralTaskTrialOutput)?.responseOutput as GeneralTaskResponseOutput)?.responderOutput as GeneralTaskResponderOutput;
            return responder == null || responder.timedOut || _config?.runPart == null;
        }

        protected override void ContinueTrial() {
            var output = _trialOutput;
            _config.runPart(_config.part.panel, quit => {
                PartQuit = quit;
                RunFinished(output);
            });
        }
    }

    public class MuriHubTaskTrialConfig : ITaskTrialConfig {
        public MuriHubPart part;
        public Action<string, Action<bool>> runPart;
    }
}
