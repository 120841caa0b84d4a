using System.Collections.Generic;
using CoreSequence;
using SimpleStimulusResponse.PART.RenderMode;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.Task.DataSource.ResponseData;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Timing;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Response {
    /// <summary>
    /// Per-trial response view settings, built fresh for each trial by the task's
    /// NextResponseViewConfig.
    /// </summary>
    public class SimpleStimulusResponseTaskResponseViewConfig : ITaskViewConfig {
        public ISimpleStimulusResponseEventLogger trialEventLogger;
        /// <summary>One response button a entry, in this order.</summary>
        public List<ISimpleStimulusResponseResponseData> responseData;
        public SimpleStimulusResponseTaskFeedbackConfig practiceFeedbackConfig;
        public SimpleStimulusResponseTaskFeedbackConfig assessmentFeedbackConfig;
        public ISimpleStimulusResponseResponseOptions responseOptions;
        public ISimpleStimulusResponseRenderMode renderMode;
        public SimpleStimulusResponseTaskTimingConfig timingConfig;
        public bool hideResponseButtonLabel;
    }

    /// <summary>
    /// Scene references of the response row: its container, the response items in button order,
    /// and an optional spacer that places the items in use.
    /// </summary>
    public class SimpleStimulusResponseTaskResponseViewElements : MonoBehaviour, ITaskViewElements {
        public Transform container;
        public List<SimpleStimulusResponseTaskResponseItemViewElements> responseItems;
        public SimpleStimulusResponseTaskResponseItemViewSpacer spacer;
    }

    /// <summary>
    /// Shows one response button a prepared answer, labelled by its data (a keyboard answer also
    /// answers to its key). The buttons are enabled while "Resp" is shown; a press answers the
    /// trial's response step with (button index, recording path), and the sequence's "TimeOut"
    /// event answers it as timed out. Presses before the step asks for a response are dropped.
    /// </summary>
    public class SimpleStimulusResponseTaskResponseView : GeneralTaskResponseView {
        private ISequenceResponseHandle<(int cellIndex, string response)> _responseHandle;

        private SimpleStimulusResponseTaskResponseViewElements _elements => Elements as SimpleStimulusResponseTaskResponseViewElements;
        private SimpleStimulusResponseTaskResponseViewConfig _config => Config as SimpleStimulusResponseTaskResponseViewConfig;

        private int ItemCount => _config?.responseData == null ? 0 : Mathf.Min(_config.responseData.Count, _elements.responseItems.Count);

        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);
            _responseHandle = null;
            _selectedButtonNum = -1;
            SetupItems();
            ShowButtons(false);
            return false;
        }

        protected override bool DoDismiss() {
            ShowButtons(false);
            _responseHandle = null;
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        private void SetupItems() {
            int count = ItemCount;
            if (_config?.responseData != null && _config.responseData.Count > _elements.responseItems.Count) {
                Debug.LogError("Not enough response items for all " + _config.responseData.Count + " answers of the trial");
            }

            for (int i = 0; i < _elements.responseItems.Count; i++) {
                var item = _elements.responseItems[i];
                bool used = i < count;
                item.gameObject.SetActive(used);
                if (!used) { continue; }

                var data = _config.responseData[i];
                item.responseButton.index = i;
                if (item.responseButton.labelText != null) {
                    item.label.text = _config.hideResponseButtonLabel ? "" : LabelOf(data);
                }

                var keyData = data as SimpleStimulusResponseKeyboardResponseData;
                item.responseButton.SetKeyInput(
                    keyData == null ? KeyCode.None : GeneralResponseKeyboardUtils.ParseToKeyCode(keyData.Key),
                    keyData != null && !_config.hideResponseButtonLabel);
            }

            if (_elements.spacer != null) {
                _elements.spacer.ShowAndSpaceButtons(count);
            }
        }

        private static string LabelOf(ISimpleStimulusResponseResponseData data) {
            switch (data) {
                case SimpleStimulusResponseButtonResponseData button:
                    return button.LabelResource?.Label ?? button.Id;
                case SimpleStimulusResponseMicrophoneResponseData microphone:
                    return microphone.DoneRecordingLabel;
                default:
                    return data.Id;
            }
        }

        private void ShowButtons(bool show) {
            int count = ItemCount;
            for (int i = 0; i < count; i++) {
                _elements.responseItems[i].responseButton.SetButtonActive(show);
            }
        }

        protected override void AddListeners() {
            RemoveListeners();
            foreach (var item in _elements.responseItems) {
                item.responseButton.clickEventWithRef.AddListener(OnButtonClicked);
            }
        }

        protected override void RemoveListeners() {
            foreach (var item in _elements.responseItems) {
                item.responseButton.clickEventWithRef.RemoveAllListeners();
            }
        }

        public override void ShowElement(string key, object content = null) {
            if (key == "Resp") { ShowButtons(true); }
        }

        public override void HideElement(string key) {
            if (key == "Resp") { ShowButtons(false); }
        }

        /// <summary>
        /// Only (int, string) responses are answered; a step of another type gets no handle.
        /// </summary>
        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle) {
            _responseHandle = responseHandle as ISequenceResponseHandle<(int cellIndex, string response)>;
        }

        public override void HandleSequenceEvent(ISequenceEvent e) {
            if (e?.Id == "TimeOut") {
                _responseHandle?.RespondAsTimedOut();
            }
        }

        private void OnButtonClicked(GeneralResponseButton button) {
            if (_responseHandle == null) { return; }

            _selectedButtonNum = button.index;
            _config.trialEventLogger?.LogEvent("response", new SimpleStimulusResponseTimeEvent(button.ResponseTime));
            _responseHandle.RespondWithResponseAndStartTime((button.index, ""),
                button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
        }
    }
}
