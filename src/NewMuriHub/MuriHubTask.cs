using Cysharp.Threading.Tasks;
using System;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriHub {
    /// <summary>
    /// Runs the hub's parts one a trial: after the inter-trial wait the part's card and Start
    /// button show; Start runs the part, and a part left unstarted past the timeout is passed
    /// over. A part counts as done when it ran to its end (not quit, not timed out).
    /// </summary>
    public class MuriHubTask : CoreTask {
        protected MuriHubItemConfigurator _itemConfigurator => ItemConfigurator as MuriHubItemConfigurator;
        protected MuriHubTaskConfig _taskConfig => Config as MuriHubTaskConfig;
        private MuriHubTimingConfig Timing => _taskConfig.TimingConfig as MuriHubTimingConfig;

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
            _itemConfigurator.UpdateConfiguration((algorithmValue as InfiniteSequenceAlgorithmValue)?.SequenceIndex ?? -1);
            MuriHubPart part = _itemConfigurator.Part;
            if (part == null) {
                return null;
            }

            currentTrial.Configure(new MuriHubTaskTrialConfig { part = part, runPart = _taskConfig.runPart });
            currentTrial.StimulusView()?.SetConfig(new MuriHubStimulusViewConfig { part = part, timingConfig = Timing });
            return currentTrial;
        }

        protected override void DoPretrial(ITaskTrial trial) {
            WaitThenBegin(trial).Forget();
        }

        private async UniTaskVoid WaitThenBegin(ITaskTrial trial) {
            await UniTask.Delay(TimeSpan.FromSeconds(Math.Max(0, Timing?.itiDurationSec ?? 0)));
            PretrialDone(trial);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
            var responder = ResponderOutput(trialOutput) as GeneralTaskResponderOutput;
            bool timedOut = responder == null || responder.timedOut;
            bool quit = (trial as MuriHubTaskTrial).PartQuit;
            return new MuriHubTaskTrialResult {
                trialNumber = (Algorithm.GetValue() as InfiniteSequenceAlgorithmValue).SequenceIndex,
                part = _itemConfigurator.Part.key,
                timedOut = timedOut,
                quit = quit,
                isCorrect = !timedOut && !quit,
                responseTime = timedOut ? -1 : responder.elapsedTime
            };
        }
    }

    /// <summary>
    /// responseTime: milliseconds from the Start button's showing to its press (-1 when it timed
    /// out).
    /// </summary>
    public class MuriHubTaskTrialResult : GeneralTaskTrialResult {
        public int trialNumber;
        public string part;
        public bool quit;
        public double responseTime;
    }
}
