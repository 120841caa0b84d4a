/*
 * Presents a Chegss trial's choices as picture buttons and turns a press into a string response
 * for the trial sequence. DoPresent resets the trial state and shows the buttons gray and
 * inactive; ShowElement("Resp") sets their keys and activates them. The response handle stored by
 * OnSequenceResponseNeeded receives the answer. Without the submit button a press answers at once;
 * with it a press only selects and outlines a picture, and Submit answers with the selected one.
 * PresentTrialFeedback then hides the buttons, may show feedback, and calls the done callback once
 * through FeedbackDone.
 */
using System;
using CoreSequence;
using JALVOTIA.Core;
using NewMuri;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Chegss {
    /// <summary>
    /// One picture button per choice (gray while inactive); a press answers with the choice's
    /// responseSetId, straight away or through the submit button.
    /// </summary>
    public class ChegssResponseView : GeneralTaskResponseView, ITaskTrialFeedback {
        private ISequenceResponseHandle<string> responseHandle;
        private MuriButton selectedButton;
        private Action<ITaskTrialFeedback> _trialFeedbackDone;

        private ChegssResponseViewElements _elements => Elements as ChegssResponseViewElements;
        private ChegssResponseViewConfig _config => Config as ChegssResponseViewConfig;
        /// <summary>
        /// Read on every use, so it reflects the item config of the trial being shown.
        /// </summary>
        private ChegssChoiceConfig[] Choices => _config.itemConfig.trialConfig.choices;

        protected override bool DoPresent() {
            // Clearing the handle means a press before the sequence asks for a response reaches
            // Answer with no handle and is dropped.
            selectedButton = null;
            responseHandle = null;
            SetupButtons();
            _elements.container.gameObject.SetActive(true);
            _elements.submitButtonContainer.SetActive(_config.useSubmitButton);
            ShowButtons(false);
            return false;
        }

        private void SetupButtons() {
            if (_config.useSubmitButton) {
                _elements.submitButton.labelText.text = _config.submitButtonText;
            }
            // Other response option types leave the grid as it is laid out in the scene.
            if (_config.responseOptions is ChegssCustomResponseOptions options) {
                _elements.gridLayout.constraintCount = options.NumRows;
                _elements.gridLayout.cellSize = new Vector2(options.ButtonWidth, options.ButtonHeight);
                _elements.gridLayout.spacing = new Vector2(options.HorizontalButtonSpacing, options.VerticalButtonSpacing);
            }
            // buttons[i] answers choices[i]; there must be at least as many buttons as choices.
            for (int i = 0; i < Choices.Length; i++) {
                MuriButton button = _elements.buttons[i];
                button.index = i;
                button.activeAlpha = _config.enabledButtonAlpha;
                button.inactiveAlpha = _config.disabledButtonAlpha;
                button.labelText.text = Choices[i].label;
                button.highlightOutline.gameObject.SetActive(false);
                // With overwriting, a repeated press of the same picture replaces its recorded
                // response time, so a later Submit reports the last press.
                button.AllowMultiplePresses = true;
                button.OverwriteResponseTimeOnMultiplePresses = true;
            }
        }

        protected override void AddListeners() {
            // UnityEvent listeners stack, so clearing first keeps a second AddListeners call from
            // answering twice per press.
            RemoveListeners();
            foreach (MuriButton button in _elements.buttons) {
                button.clickEventWithRef.AddListener(_config.useSubmitButton ? Select : Answer);
            }
            // Skip follows the same mode, but Select submits the skip button straight away, so
            // skip answers at once either way.
            _elements.skipButton.clickEventWithRef.AddListener(_config.useSubmitButton ? Select : Answer);
            _elements.submitButton.clickEvent.AddListener(Submit);
        }

        protected override void RemoveListeners() {
            foreach (MuriButton button in _elements.buttons) {
                button.clickEventWithRef.RemoveAllListeners();
            }
            _elements.skipButton.clickEventWithRef.RemoveAllListeners();
            _elements.submitButton.clickEvent.RemoveAllListeners();
        }

        public override void ShowElement(string key, object content = null) {
            if (key != "Resp") return;
            // The skip key is parsed from skipKey in upper case; with skip disabled the button
            // gets no key.
            _elements.skipButton.SetKeyInput(
                _config.enableSkip ? GeneralResponseKeyboardUtils.ParseToKeyCode(_config.skipKey.ToUpper()) : KeyCode.None, false);
            for (int i = 0; i < Choices.Length; i++) {
                // Each choice's key is parsed from its responseSetId, the same string its press
                // answers with.
                KeyCode key_ = _config.keyboardInputConfig.keyboardInputsEnabled
                    ? GeneralResponseKeyboardUtils.ParseToKeyCode(Choices[i].responseSetId)
                    : KeyCode.None;
                _elements.buttons[i].SetKeyInput(key_, _config.keyboardInputConfig.keyLabelsEnabled);
            }
            ShowButtons(true);
        }

        public override void HideElement(string key) {
            if (key == "Resp") ShowButtons(false);
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle) {
            // The cast requires the sequence to ask for a string response; a handle of any other
            // type throws an InvalidCastException here.
            this.responseHandle = (ISequenceResponseHandle<string>) responseHandle;
        }

        /// <summary>
        /// Active buttons show the colour picture, inactive ones the gray picture; buttons past
        /// the choices are hidden.
        /// </summary>
        private void ShowButtons(bool show) {
            _elements.submitButton.gameObject.SetActive(_config.useSubmitButton && show);
            _elements.submitButton.SetButtonActive(_config.useSubmitButton && show);
            // The skip button stays visible whenever skip is enabled, but it can be pressed only
            // while the buttons are shown.
            _elements.skipButton.gameObject.SetActive(_config.enableSkip);
            _elements.skipButton.SetButtonActive(_config.enableSkip && show);
            for (int i = 0; i < _elements.buttons.Length; i++) {
                MuriButton button = _elements.buttons[i];
                // Example: with four buttons and three choices, button 3 is hidden, and buttons 0
                // to 2 show in colour and respond only when show is true.
                bool used = i < Choices.Length;
                button.gameObject.SetActive(used);
                if (used && button.imageFace != null) {
                    button.imageFace.sprite = show ? Choices[i].sprite : Choices[i].graySprite;
                }
                button.SetButtonActive(used && show);
            }
        }

        /// <summary>
        /// The skip button has no choice behind it, so it answers with the fixed "Skip"; the others
        /// answer with the responseSetId of the choice at the index SetupButtons gave them.
        /// </summary>
        private string ResponseOf(GeneralResponseButton button) =>
            button == _elements.skipButton ? "Skip" : Choices[button.index].responseSetId;

        private void Answer(GeneralResponseButton button) {
            // The times are the button's own, recorded at its press, so with the submit button
            // they are those of the selected picture, not of the submit press.
            responseHandle?.RespondWithResponseAndStartTime(ResponseOf(button), button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
        }

        private void Select(GeneralResponseButton button) {
            selectedButton = (MuriButton) button;
            // Skip is never only selected: it answers at once through Submit.
            if (selectedButton == _elements.skipButton) {
                Submit();
                return;
            }
            foreach (MuriButton other in _elements.buttons) {
                // Only the selected picture keeps its outline, and the submit button becomes
                // pressable.
                other.highlightOutline.gameObject.SetActive(other == selectedButton);
            }
            _elements.submitButton.SetButtonActive(true);
        }

        /// <summary>Submit before any selection is ignored.</summary>
        private void Submit() {
            if (selectedButton == null) return;
            Answer(selectedButton);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
            // Kept so that FeedbackDone can report completion, whether it is reached by delay, by
            // the continue button or directly.
            _trialFeedbackDone = done;
            ShowButtons(false);
            var props = (ChegssFeedbackProperties) properties;
            // The small threshold treats a zero or near-zero duration as no feedback, even when
            // the settings would show it for this outcome.
            bool displayFeedback = _config.timingConfig.feedbackDuration > 0.00001f &&
                                   _config.feedbackSettings.ShouldShowFeedback(props.isCorrect);
            if (displayFeedback) {
                _elements.feedback.ShowElement(props.isCorrect, _config.feedbackSettings.Emoji);
            }
            // With the continue button the trial waits for its click, whether or not feedback is
            // shown, and the duration is not used.
            if (_config.useFeedbackContinueButton) {
                _elements.feedbackContinueButton.onClick.AddListener(FeedbackDone);
                _elements.feedbackContinueButton.gameObject.SetActive(true);
                return;
            }
            if (displayFeedback) RunAfterDelay(_config.timingConfig.feedbackDuration, FeedbackDone);
            else FeedbackDone();
        }

        private void FeedbackDone() {
            // Removing the listener keeps the next trial's PresentTrialFeedback from adding a
            // second one.
            _elements.feedbackContinueButton.onClick.RemoveListener(FeedbackDone);
            _elements.feedbackContinueButton.gameObject.SetActive(false);
            _elements.feedback.HideElements();
            // Clearing before invoking makes a second FeedbackDone call do nothing, so done runs
            // once per feedback.
            var done = _trialFeedbackDone;
            _trialFeedbackDone = null;
            done?.Invoke(this);
        }
    }

    public class ChegssResponseViewConfig : ITaskViewConfig {
        public ISimpleStimulusResponseResponseOptions responseOptions { get; set; }
        public ChegssItemConfig itemConfig;
        public ChegssTimingConfig timingConfig;
        public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
        public float enabledButtonAlpha;
        public float disabledButtonAlpha;
        public MuriFeedbackSettings feedbackSettings;
        public bool useFeedbackContinueButton;
        public bool useSubmitButton;
        public string submitButtonText;
        /// <summary>
        /// By default skip is on and bound to the Q key.
        /// </summary>
        public string skipKey = "Q";
        public bool enableSkip = true;
    }

    public class ChegssResponseViewElements : CoreResponseViewElements {
        public MuriButton[] buttons;
        public MuriFeedbackViewElements feedback;
        public Button feedbackContinueButton;
        public MuriButton submitButton;
        public MuriButton skipButton;
        public GridLayoutGroup gridLayout;
        public GameObject submitButtonContainer;

        /// <summary>
        /// Container and continue button start hidden; the view shows them on present and during
        /// feedback.
        /// </summary>
        private void Awake() {
            container.gameObject.SetActive(false);
            feedbackContinueButton.gameObject.SetActive(false);
        }
    }
}
