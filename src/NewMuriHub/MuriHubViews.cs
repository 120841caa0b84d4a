using System;
using Cysharp.Threading.Tasks;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriHub {
    /// <summary>
    /// The hub's screen: shown while the hub runs, hidden when it ends.
    /// </summary>
    public class MuriHubTaskView : GeneralTaskView {
        private CoreTaskViewElements _elements => Elements as CoreTaskViewElements;

        protected override bool DoPresent() {
            _elements?.gameObject.SetActive(true);
            return false;
        }

        protected override bool DoDismiss() {
            _elements?.gameObject.SetActive(false);
            return false;
        }
    }

    public class MuriHubTaskViewConfig : ITaskViewConfig {
        public bool includeProgess;
    }

    /// <summary>
    /// The next part's card: its label, shown for the stimulus display time before the Start
    /// button counts.
    /// </summary>
    public class MuriHubStimulusView : GeneralTaskView {
        private MuriHubStimulusViewElements _elements => Elements as MuriHubStimulusViewElements;
        private MuriHubStimulusViewConfig _config => Config as MuriHubStimulusViewConfig;

        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);
            _elements.partLabel.text = _config.part.label;
            ShowCard().Forget();
            return true;
        }

        private async UniTaskVoid ShowCard() {
            await UniTask.Delay(TimeSpan.FromSeconds(Math.Max(0, _config.timingConfig?.stimDisplayTime ?? 0)));
            PresentDone();
        }

        protected override bool DoDismiss() {
            _elements.container.gameObject.SetActive(false);
            return false;
        }
    }

    public class MuriHubStimulusViewConfig : ITaskViewConfig {
        public MuriHubPart part;
        public MuriHubTimingConfig timingConfig;
    }

    /// <summary>
    /// The Start button of the next part.
    /// </summary>
    public class MuriHubResponseView : GeneralTaskResponseView {
        private CoreResponseViewElements _elements => Elements as CoreResponseViewElements;

        protected override bool DoPresent() {
            base.DoPresent();
            _elements.button.gameObject.SetActive(true);
            return false;
        }
    }
}
