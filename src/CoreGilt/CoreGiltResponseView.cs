/*
 * Shows the answer buttons for a trial, turns taps or keys into a string response, and then shows
 * feedback for that response. DoPresent resets the view and, the first time only, sizes and styles
 * the buttons. ShowElement labels one button per choice and enables them, and
 * OnSequenceResponseNeeded supplies the handle that receives the answer. With a submit button, a
 * tap only selects and highlights a choice and the submit button sends it. Without one, each click
 * sends its answer at once. PresentTrialFeedback hides the buttons and calls its done callback
 * once, after a click, a delay or at once.
 */
using RALNOFEN.IO;
using RALNOFEN.Utility;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using AVProVideo;
using RALNOFEN.Audio;
using RALNOFEN.Log.MuriLogV2;
using RALNOFEN.Log.MuriLogV2.Responses;
using RALNOFEN.MuriCore;
using RALNOFEN.MuriStandard;
using RALNOFEN.Timing.Experimental;
using RALNOFEN.UI.Panels;
using DG.Tweening;
using LeanGUIShapes;
using LeTai.Asset.TranslucentImage;
using MoreMountains.Feedbacks;
using JALVOTIA.Core;
using TaskPattern;
using UI;
using UI.Admin;
using UI.Buttons;
using UI.Colours;
using UI.Pointers;
using UI.Text;
using UMI.Core;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Button = UI.Buttons.Button;
using Random = UnityEngine.Random;

namespace CoreGilt {
    public class CoreGiltResponseView : GeneralTaskResponseView, TaskPattern.ITaskTrialFeedback {
        /// <summary>
        /// Cleared on each present, so clicks made before OnSequenceResponseNeeded supplies a
        /// handle send nothing.
        /// </summary>
        private CoreSequence.ISequenceResponseHandle<string> responseHandle;
        /// <summary>
        /// Guards SetupButtons so the layout and styling are applied only on the first present of
        /// this view instance.
        /// </summary>
        private bool buttonsSetup = false;

        private NewMuri.MuriButton selectedButton;

        private CoreGiltResponseViewElements _elements => Elements as CoreGiltResponseViewElements;
        private CoreGiltResponseViewConfig _config => Config as CoreGiltResponseViewConfig;
        
        protected override bool DoPresent() {
            PreparePresent();
            // Later changes to the layout or font settings in the config do not take effect after
            // the first present.
            if (!buttonsSetup) {
                SetupButtons();
                buttonsSetup = true;
            }
            
            _elements.container.gameObject.SetActive(true);
            responseHandle = null;

            // Buttons start hidden or inactive until ShowElement enables them for the current
            // trial's choices.
            ShowButtons(false);

            return false;
        }

        /// <summary>
        /// Clears any highlight and selection left over from the previous trial, and keeps the
        /// submit button hidden and inactive until the buttons are shown.
        /// </summary>
        protected override void PreparePresent() {
            foreach (var button in _elements.buttons) {
                button.highlightOutline.gameObject.SetActive(false);
            }
            
            _elements.submitButtonContainer.SetActive(_config.useSubmitButton);
            _elements.submitButton.gameObject.SetActive(false);
            _elements.submitButton.SetButtonActive(false);
            selectedButton = null;
        }
        
        private void SetupButtons() {
            if (_config.useSubmitButton) {
                _elements.submitButton.labelText.text = _config.submitButtonText;
            }

            // Customized onfig to indicate isntace of options was created by hand instead of injected - this this would not
            // have been set up w/ bounds stuff
            if (_config.responseOptions is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.CoreGiltCustomResponseOptions responseOptions) {
                // Applies only when the response options are the custom kind; otherwise the grid
                // keeps the layout set in the scene.
                _elements.gridLayout.constraintCount = responseOptions.NumRows;
                RectTransform rectTransform = _elements.referenceRectTransform;
                rectTransform.sizeDelta = new Vector2(responseOptions.ButtonWidth, responseOptions.ButtonHeight);
                _elements.gridLayout.cellSize = 
                    new Vector2(responseOptions.ButtonWidth, responseOptions.ButtonHeight);
                _elements.gridLayout.spacing = new Vector2(
                    responseOptions.HorizontalButtonSpacing, responseOptions.VerticalButtonSpacing);
            }
            // Scales the whole container uniformly, so the buttons, their spacing and their text
            // all grow or shrink together.
            _elements.container.transform.localScale = new Vector3(
                _config.taskConfig.responseButtonSize, _config.taskConfig.responseButtonSize,
                _config.taskConfig.responseButtonSize);
            for (int i = 0; i < _elements.buttons.Length; i++) {
                // index links each button to the choice at the same position, which
                // OnButtonClicked and TappedNext use to look up the response id.
                _elements.buttons[i].index = i;
                _elements.buttons[i].activeAlpha = _config.enabledButtonAlpha; 
                _elements.buttons[i].inactiveAlpha = _config.disabledButtonAlpha;
                _elements.buttons[i].labelText.text = "";
                _elements.buttons[i].highlightOutline.gameObject.SetActive(false);
                // Repeated presses are allowed and each one overwrites the recorded response time,
                // so the time sent is that of the latest press.
                _elements.buttons[i].AllowMultiplePresses = true;
                _elements.buttons[i].OverwriteResponseTimeOnMultiplePresses = true;
                _elements.buttons[i].labelText.fontSize = _config.taskConfig.fontSize;
                // The font is picked by casting the configured font name to an int index into
                // fontAssets, so the order of that array must match the enum.
                _elements.buttons[i].labelText.font = _elements.fontAssets[(int)_config.taskConfig.fontName];
                _elements.buttons[i].labelText.fontStyle = _config.taskConfig.fontStyle;
            }
        }
        
        protected override void AddListeners() {
            // Removing first means repeated calls to AddListeners do not stack duplicate handlers
            // on the same buttons.
            RemoveListeners();
            for(int i = 0; i < _elements.buttons.Length; ++i) {
                // The handler is chosen by mode: with a submit button, a tap only selects
                // (TappedMuriButton); without one, it responds at once (OnButtonClicked).
                _elements.buttons[i].clickEventWithRef.AddListener(_config.useSubmitButton ? TappedMuriButton : OnButtonClicked);
            }

            _elements.submitButton.clickEvent.AddListener(TappedNext);
            _elements.skipButton.clickEventWithRef.AddListener(_config.useSubmitButton ? TappedMuriButton : OnButtonClicked);
        }

        protected override void RemoveListeners() {
            for(int i = 0; i < _elements.buttons.Length; ++i) {
                _elements.buttons[i].clickEventWithRef.RemoveAllListeners();
            }

            _elements.submitButton.clickEvent.RemoveAllListeners();
            _elements.skipButton.clickEventWithRef.RemoveAllListeners();
        }
        
        public override void ShowElement(string key, object content = null) {
            // Skip button is consistent across responsemodes
            if (_config.enableSkip) {
                // The key is upper-cased before parsing, so a skipKey of "q" or "Q" maps to the
                // same key.
                KeyCode skipKey = GeneralResponseKeyboardUtils.ParseToKeyCode(_config.skipKey.ToUpper());
                // note that it could set an empty skip button as well
                _elements.skipButton.SetKeyInput(skipKey, display:false);
            }
          
            // Labels only as many buttons as there are choices; ShowButtons hides the rest. A
            // trial with more choices than buttons would index past the buttons array.
            for (int i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++) {
                _elements.buttons[i].labelText.text = _config.itemConfig.trialConfig.choices[i].label;
                
                if (_config.keyboardInputConfig.keyboardInputsEnabled && i < _config.itemConfig.trialConfig.choices.Length) {
                    // Each choice's id string is parsed as the key for that button, so a choice
                    // with id "A" is answered by the A key.
                    KeyCode keyInput = GeneralResponseKeyboardUtils.ParseToKeyCode(_config.itemConfig.trialConfig.choices[i].id);
                    _elements.buttons[i].SetKeyInput(keyInput, _config.keyboardInputConfig.keyLabelsEnabled);
                }
                else {
                    _elements.buttons[i].SetKeyInput(KeyCode.None, display: false);
                }
            }

            ShowButtons(true);
        }

        public override void OnSequenceResponseNeeded<T>(string key, CoreSequence.ISequenceResponseHandle<T> responseHandle) {
            // The handle is stored only as a string handle; if T is not string the cast yields
            // null and responses go nowhere.
            this.responseHandle = responseHandle as CoreSequence.ISequenceResponseHandle<string>;
        }

        public override void HideElement(string key) {
            ShowButtons(false);
        }
        
        private void ShowButtons(bool show) {
            // The submit button appears only when the config enables it, and then follows show.
            _elements.submitButton.gameObject.SetActive(_config.useSubmitButton ? show : false);
            _elements.submitButton.SetButtonActive(_config.useSubmitButton ? show : false);
            
            if (_config.enableSkip) {
                // When skipping is enabled, the skip button stays visible at all times and only
                // its interactivity follows show.
                _elements.skipButton.gameObject.SetActive(true);
                _elements.skipButton.SetButtonActive(show);
            }
            
            // Buttons
            for (int i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++) {
                _elements
                    .buttons[i]
                    .gameObject
                    .SetActive(true);
                _elements
                    .buttons[i]
                    .SetButtonActive(show);
            }
           
            // Buttons beyond the current choice count are hidden; for example, 3 choices on a grid
            // of 6 buttons leaves indices 3 to 5 inactive.
            for (int i = _config.itemConfig.trialConfig.choices.Length; i < _elements.buttons.Length; i++) {
                _elements
                    .buttons[i]
                    .gameObject
                    .SetActive(false);
                _elements
                    .buttons[i]
                    .SetButtonActive(show);
            }
        }

        private void OnButtonClicked(GeneralResponseButton button) {
            // A skip sends the literal "Skip"; any other button sends the id of the choice at its
            // index, with its response and start times.
            if (button == _elements.skipButton) {
                responseHandle?.RespondWithResponseAndStartTime("Skip", button.ResponseTime,button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
            }
            else {
                responseHandle?.RespondWithResponseAndStartTime(_config.itemConfig.trialConfig.choices[button.index].id, button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
            }
        }
        
        private void TappedMuriButton(GeneralResponseButton button) {
            // Enables submit as soon as any choice is tapped, so a submission always has a
            // selection behind it.
            _elements.submitButton.SetButtonActive(true);
            // A button that is not a MuriButton leaves the selection null, and TappedNext then
            // does nothing.
            selectedButton = button as NewMuri.MuriButton;

            // Tapping skip submits right away without needing the submit button.
            if (selectedButton == _elements.skipButton) {
                TappedNext();
                return;
            }
            
            HighlightSelectedButton();
        }

        /// <summary>
        /// Shows only one outline at a time: every outline is cleared before the selected one is
        /// turned on.
        /// </summary>
        private void HighlightSelectedButton() {
            // Clears all other outlines
            for (int i = 0; i < _elements.buttons.Length; i++) {
                _elements.buttons[i].highlightOutline.gameObject.SetActive(false);
            }
            selectedButton.highlightOutline.gameObject.SetActive(true);
        }
        
        protected virtual void TappedNext() {
            // Pressing submit with nothing selected sends no response.
            if (selectedButton == null) return;
            

            if (selectedButton == _elements.skipButton) {
                responseHandle?.RespondWithResponseAndStartTime("Skip", selectedButton.ResponseTime, selectedButton.ResponseTimeHardware, selectedButton.StartTime, selectedButton.StartTimeHardware);
            }
            else {
                responseHandle?.RespondWithResponseAndStartTime(_config.itemConfig.trialConfig.choices[selectedButton.index].id, selectedButton.ResponseTime, selectedButton.ResponseTimeHardware, selectedButton.StartTime, selectedButton.StartTimeHardware);
            }
        }

        
        // +++ ITaskTrialFeedback +++
        protected Action<TaskPattern.ITaskTrialFeedback> _trialFeedbackDone;


        public void PresentTrialFeedback(TaskPattern.ITaskTrialFeedbackProperties properties, Action<TaskPattern.ITaskTrialFeedback> done) {
            // Kept until FeedbackDone so the callback can run after the delay or the continue
            // click.
            _trialFeedbackDone = done;
            ShowButtons(false);
            
            CoreGiltFeedbackProperties feedbackProperties = properties as CoreGiltFeedbackProperties;

            // Feedback is shown only when the duration is above about zero and the settings want
            // it for this outcome, correct or not.
            bool doShowFeedback = _config.timingConfig.feedbackDuration > 0.00001f && _config.feedbackSettings.ShouldShowFeedback(feedbackProperties.isCorrect);
                
            if (doShowFeedback) {
                _elements.feedback.ShowElement(feedbackProperties.isCorrect, _config.feedbackSettings.Emoji);
            }

            // The continue button takes priority: it waits for a click even when no feedback is
            // shown. Otherwise the view waits feedbackDuration if feedback is visible, or finishes
            // at once.
            if (_config.useFeedbackContinueButton) {
                _elements.feedbackContinueButton.onClick.AddListener(FeedbackDone);
                _elements.feedbackContinueButton.gameObject.SetActive(true);
            } else if (doShowFeedback) {
                RunAfterDelay(_config.timingConfig.feedbackDuration, FeedbackDone);
            } else {
                FeedbackDone();
            }
        }
        
        private void FeedbackDone() {
            // The listener is removed here so it does not pile up across trials when the continue
            // button is used again.
            _elements.feedbackContinueButton.onClick.RemoveListener(FeedbackDone);
            _elements.feedback.HideElements();
            _elements.feedbackContinueButton.gameObject.SetActive(false);
            // The callback is cleared before it is invoked, so it fires only once even if
            // FeedbackDone is reached again.
            var cb = _trialFeedbackDone;
            _trialFeedbackDone = null;
            cb?.Invoke(this);
        }
    }
}
