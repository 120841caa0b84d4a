/*
 * Shows the grid of choice buttons for a match-to-sample trial, turns taps or key presses into a
 * response string sent through the sequence response handle, and then shows correct or incorrect
 * feedback. DoPresent resets state and builds the grid on first use; ShowElement and HideElement
 * with key "Resp" enable or disable the buttons, and OnSequenceResponseNeeded stores the handle
 * that later clicks answer. With a submit button, a tap only selects and highlights a button and
 * the submit button sends it; without one, a tap responds at once. The skip button answers "Skip"
 * in either mode.
 */
using System;
using CoreSequence;
using NewMuri;
using JALVOTIA.Core;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using TaskPattern;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MatchToSample {
    public class MatchToSampleResponseView : GeneralTaskResponseView, ITaskTrialFeedback {
        /// <summary>
        /// Set by OnSequenceResponseNeeded and cleared in DoPresent; while it is null, every click
        /// path sends nothing because each call is null-conditional.
        /// </summary>
        private ISequenceResponseHandle<string> responseHandle;

        /// <summary>
        /// Keeps SetupButtons to the first DoPresent of this view instance; later presents reuse
        /// the labels, indices and grid sizes set then.
        /// </summary>
        private bool buttonsSetup;

        /// <summary>
        /// Button chosen in submit mode, cleared on each present; TappedNext sends nothing while it
        /// is null.
        /// </summary>
        private MuriButton selectedButton;

        private MatchToSampleResponseViewElements _elements =>
            Elements as MatchToSampleResponseViewElements;

        private MatchToSampleResponseViewConfig _config => Config as MatchToSampleResponseViewConfig;

        protected override bool DoPresent() {
            PreparePresent();
            if (!buttonsSetup) {
                SetupButtons();
                buttonsSetup = true;
            }

            _elements.container.gameObject.SetActive(true);
            // Drops the previous trial's handle so a click made before the new handle arrives
            // answers nothing.
            responseHandle = null;
            // Buttons start visible but inactive until ShowElement("Resp") activates them.
            ShowButtons(false);
            return false;
        }

        ///Reset the response view at the start
        protected override void PreparePresent() {
            foreach (MuriButton button in _elements.buttons) {   
                button.highlightOutline.gameObject.SetActive(false);
            }
            // The submit container follows the config, but the submit button itself stays hidden
            // and inactive until ShowButtons(true).
            _elements.submitButtonContainer.SetActive(_config.useSubmitButton);
            _elements.submitButton.gameObject.SetActive(false);
            _elements.submitButton.SetButtonActive(false);
            selectedButton = null;
        }

        private void SetupButtons() {
            if (_config.useSubmitButton)
            {
                _elements.submitButton.labelText.text = _config.submitButtonText;
            }

            // Only custom response options reshape the grid, and other option types keep the
            // layout as it is. constraintCount takes NumRows, and the reference rect and cell size
            // both take the button size, e.g. 200 by 100 with spacing 20 by 10.
            if (_config.responseOptions is MatchToSampleCustomResponseOptions responseOptions)
            {
                _elements.gridLayout.constraintCount = responseOptions.NumRows;
                RectTransform rectTransform = _elements.referenceRectTransform;
                rectTransform.sizeDelta = new Vector2(responseOptions.ButtonWidth, responseOptions.ButtonHeight);

                _elements.gridLayout.cellSize =
                    new Vector2(responseOptions.ButtonWidth, responseOptions.ButtonHeight);


                _elements.gridLayout.spacing =
                    new Vector2(responseOptions.HorizontalButtonSpacing, responseOptions.VerticalButtonSpacing);
            }

            // Button i is bound to choice i by index, and OnButtonClicked and TappedNext look the
            // choice up by that index, so there must be at least as many buttons as choices or
            // this loop indexes past the array.
            for (int i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++) {
                _elements.buttons[i].index = i;
                _elements.buttons[i].activeAlpha = _config.enabledButtonAlpha;
                _elements.buttons[i].inactiveAlpha = _config.disabledButtonAlpha;
                _elements.buttons[i].labelText.text = _config.itemConfig.trialConfig.choices[i].label;
                _elements.buttons[i].highlightOutline.gameObject.SetActive(false);
                _elements.buttons[i].AllowMultiplePresses = true;
                _elements.buttons[i].OverwriteResponseTimeOnMultiplePresses = true;
            }
        }

        protected override void AddListeners() {
            // Removes first so repeated calls never stack duplicate handlers. The handler is
            // picked here from useSubmitButton: TappedMuriButton only selects, OnButtonClicked
            // answers immediately.
            RemoveListeners();
            for (int i = 0; i < _elements.buttons.Length; i++)
            {
                _elements.buttons[i].clickEventWithRef.AddListener(_config.useSubmitButton ? TappedMuriButton : OnButtonClicked);
            }

            _elements.submitButton.clickEvent.AddListener(TappedNext);
            // The skip button shares the choice handler; both handlers recognise it by reference
            // and answer "Skip".
            _elements.skipButton.clickEventWithRef.AddListener(_config.useSubmitButton ? TappedMuriButton : OnButtonClicked);
        }

        protected override void RemoveListeners() {
            for (int i = 0; i < _elements.buttons.Length; i++) {
                _elements.buttons[i].clickEventWithRef.RemoveAllListeners();
            }

            _elements.submitButton.clickEvent.RemoveAllListeners();
            _elements.skipButton.clickEventWithRef.RemoveAllListeners();
        }

        /// <param name="key">Element to show or hide</param>
        /// <param name="content">Content given to the response view</param>
        public override void ShowElement(string key, object content = null) {
            // Only "Resp" shows the buttons, but the key bindings below are refreshed for any key
            // passed in.
            if (key == "Resp") ShowButtons(true);

            if (_config.enableSkip) {
                // The skip key is upper-cased before parsing, so "q" and "Q" give the same key;
                // the label flag is false, so no key label shows on the skip button.
                KeyCode skipKeycode = GeneralResponseKeyboardUtils.ParseToKeyCode(_config.skipKey.ToUpper());
                _elements.skipButton.SetKeyInput(skipKeycode, false);
            }

            for (int i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++) {

                // Each choice's responseSetId is parsed as its key; with keyboard input off, the
                // binding is cleared to KeyCode.None.
                if (_config.keyboardInputConfig.keyboardInputsEnabled && i < _config.itemConfig.trialConfig.choices.Length) {
                    KeyCode keycode = GeneralResponseKeyboardUtils.ParseToKeyCode(_config.itemConfig.trialConfig.choices[i].responseSetId);
                    _elements.buttons[i].SetKeyInput(keycode, _config.keyboardInputConfig.keyLabelsEnabled);
                } else {
                    _elements.buttons[i].SetKeyInput(KeyCode.None, false);
                }
            }
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle) {
            // Stored as a string handle, so every response sent is either a choice's responseSetId
            // or "Skip".
            this.responseHandle = (ISequenceResponseHandle<string>) responseHandle;
        }

        public override void HideElement(string key) {
            if (key == "Resp") ShowButtons(false);
        }

        private void ShowButtons(bool show)
        {
            // Submit shows only in submit mode; the skip button always stays visible and only its
            // interactivity follows show.
            _elements.submitButton.gameObject.SetActive(_config.useSubmitButton ? show : false);
            _elements.submitButton.SetButtonActive(_config.useSubmitButton ? show : false);
            _elements.skipButton.gameObject.SetActive(true);
            _elements.skipButton.SetButtonActive(show);

            
            for (int i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++) {
                _elements.buttons[i].gameObject.SetActive(true);
                _elements.buttons[i].SetButtonActive(show);
            }

            //If the number of choices is smaller than the number of buttons for this response view, deactivate all the buttons not used
            for (int i = _config.itemConfig.trialConfig.choices.Length; i < _elements.buttons.Length; ++i)
            {
                _elements.buttons[i].gameObject.SetActive(false);
                _elements.buttons[i].SetButtonActive(show);
            }
        }

        private void OnButtonClicked(GeneralResponseButton button) {
            
            // Any button other than skip is a choice and is looked up by its index; response and
            // start times are read from the pressed button.
            if (button == _elements.skipButton)
            {
                responseHandle?.RespondWithResponseAndStartTime("Skip",button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
            }
            // relies on buttons being added in same order as choices are defined.
            else
            {
                responseHandle?.RespondWithResponseAndStartTime(_config.itemConfig.trialConfig.choices[button.index].responseSetId, button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
            }
           
        }
        
        private void TappedMuriButton(GeneralResponseButton button)
        {
            // Any tap, skip included, enables submit; a skip tap then goes straight to TappedNext,
            // so skipping needs no second press.
            _elements.submitButton.SetButtonActive(true);
            selectedButton = (MuriButton)button;

            if (selectedButton == _elements.skipButton)
            {
                TappedNext();
                return;
            }
            HighlightSelectedButton();
        }

        /// <summary>
        /// Leaves exactly one outline visible: every choice outline is cleared, then the selected
        /// one is shown.
        /// </summary>
        private void HighlightSelectedButton()
        {
            //Iterate through and deselect any selected buttons
            for (int i = 0; i < _elements.buttons.Length; i++)
            {
                _elements.buttons[i].highlightOutline.gameObject.SetActive(false);
            }
            //Highlight the selected button
            selectedButton.highlightOutline.gameObject.SetActive(true);
        }

        /// <summary>
        /// Submit handler; does nothing until a button has been tapped. selectedButton is not
        /// cleared here, so pressing submit again sends the same choice through the handle again.
        /// </summary>
        protected virtual void TappedNext()
        {
            if (selectedButton == null) return;
            if (selectedButton == _elements.skipButton)
            {
                responseHandle?.RespondWithResponseAndStartTime("Skip", selectedButton.ResponseTime, selectedButton.ResponseTimeHardware, selectedButton.StartTime, selectedButton.StartTimeHardware);
                return;
            }
                
            responseHandle?.RespondWithResponseAndStartTime(_config.itemConfig.trialConfig.choices[selectedButton.index].responseSetId, selectedButton.ResponseTime, selectedButton.ResponseTimeHardware, selectedButton.StartTime, selectedButton.StartTimeHardware);
        }

        //FeedBackStuff below
        protected Action<ITaskTrialFeedback> _trialFeedbackDone;

        /// <summary>
        /// Hides the buttons, then shows the correct or incorrect display only when
        /// feedbackDuration is above 0.00001 and the feedback settings allow it for this outcome.
        /// With the continue button on, completion waits for its click even if nothing was
        /// displayed; otherwise it completes after feedbackDuration (e.g. 0.5) or at once when
        /// nothing was displayed. The properties must be MatchToSampleFeedbackProperties or the
        /// cast throws.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
            _trialFeedbackDone = done;

            ShowButtons(false);

            MatchToSampleFeedbackProperties props = (MatchToSampleFeedbackProperties) properties;
            bool displayFeedback = _config.timingConfig.feedbackDuration > 0.00001f &&
                                   _config.feedbackSettings.ShouldShowFeedback(props.isCorrect);
            if (displayFeedback) {
                _elements.feedback.ShowElement(props.isCorrect, _config.feedbackSettings.Emoji);
            }

            if (_config.useFeedbackContinueButton) {
                _elements.feedbackContinueButton.onClick.AddListener(FeedbackDone);
                _elements.feedbackContinueButton.gameObject.SetActive(true);
                return;
            }

            // display for feedbackDuration, or no delay if display is disabled.
            if (displayFeedback) RunAfterDelay(_config.timingConfig.feedbackDuration, FeedbackDone);
            else
                FeedbackDone();
        }

        /// <summary>
        /// Undoes what PresentTrialFeedback set up and hands control back. The callback is nulled
        /// before it is invoked, so a second call, such as a late continue click, invokes nothing.
        /// </summary>
        private void FeedbackDone() {
            _elements.feedbackContinueButton.onClick.RemoveListener(FeedbackDone);
            _elements.feedback.HideElements();
            _elements.feedbackContinueButton.gameObject.SetActive(false);

            Action<ITaskTrialFeedback> trialDelegate = _trialFeedbackDone;
            _trialFeedbackDone = null;
            trialDelegate?.Invoke(this);
        }
    }

    /// <summary>
    /// Per-trial settings for the response view, built fresh by the task for each trial; the
    /// skipKey "Q" and enableSkip defaults hold only when the builder leaves them unset.
    /// </summary>
    public class MatchToSampleResponseViewConfig : ITaskViewConfig {
        public ISimpleStimulusResponseResponseOptions responseOptions { get; set; }
        public MatchToSampleItemConfig itemConfig;
        public MatchToSampleTimingConfig timingConfig;
        public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
        public float enabledButtonAlpha;
        public float disabledButtonAlpha;
        public MuriFeedbackSettings feedbackSettings;
        public bool useFeedbackContinueButton;
        public bool useSubmitButton;
        public string submitButtonText;
        public string skipKey = "Q";
        public bool enableSkip = true;
    }
}
