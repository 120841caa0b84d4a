/*
 * Presents a grid of response buttons for a trial and turns a click into a response on the
 * sequence's response handle. On the first present it lays out the grid and fills labels and icons
 * from the configured choices. After that, ShowElement binds keys and enables the buttons, and
 * HideElement disables them. In direct mode a click responds at once. In submit mode a tap selects
 * and outlines a choice, and the submit button sends it. Each response carries the choice id or
 * "Skip", plus software and hardware start and response times. The view also shows per-trial
 * feedback before calling back, and plays or replays the stimulus clip.
 */
using System;
using CoreSequence;
using NewMuri;
using JALVOTIA.Core;
using JALVOTIA.Core.Scripts.Core.Utils;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using LetterEMDR.CoreLetterEMDR.Scripts.Core;

namespace CoreEVT
{
    /// <summary>
    /// Base class for stimulus presentation and subject response classes.
    /// </summary>
    public class CoreEVTResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        /// <summary>
        /// Set by OnSequenceResponseNeeded and cleared on every DoPresent. Clicks made before a
        /// handle arrives are dropped by the null-conditional calls.
        /// </summary>
        private ISequenceResponseHandle<string> responseHandle;
        /// <summary>
        /// Private and only ever set to true, so layout, labels and icons come from the config in
        /// place at the first present and are not rebuilt later.
        /// </summary>
        private bool buttonsSetup = false;
        /// <summary>
        /// Submit mode only: the button tapped most recently. PreparePresent resets it, and
        /// TappedNext does nothing while it is null.
        /// </summary>
        private MuriButton selectedButton = null;
        /// <summary>
        /// Held until FeedbackDone, which clears it before invoking it.
        /// </summary>
        protected Action<ITaskTrialFeedback> _trialFeedbackDone;

        /// <summary>
        /// The as casts give null if the view was given other element or config types; every member
        /// access below would then throw NullReferenceException.
        /// </summary>
        private CoreEVTResponseViewElements _elements => Elements as CoreEVTResponseViewElements;
        private CoreEVTResponseViewConfig _config => Config as CoreEVTResponseViewConfig;

        protected override bool DoPresent()
        {
            // Resets highlights, the selection and the submit button before any layout work, so
            // nothing from the previous trial stays outlined or enabled.
            PreparePresent();
            if (!buttonsSetup)
            {
                SetupButtons();
                buttonsSetup = true;
            }

            _elements.container.gameObject.SetActive(true);

            // Drops the previous trial's handle so a late click cannot answer for it; a new handle
            // comes through OnSequenceResponseNeeded.
            responseHandle = null;
            // The choice and skip buttons are visible but not interactive until ShowElement runs.
            ShowButtons(false);

            return false;
        }

        protected override void PreparePresent()
        {
            foreach (var button in _elements.buttons)
            {
                button.highlightOutline.gameObject.SetActive(false);
            }
            
            // The submit row appears only in submit mode. The button itself stays hidden until
            // ShowButtons(true) and inactive until a choice is tapped.
            _elements.submitButtonContainer.SetActive(_config.useSubmitButton);
            _elements.submitButton.gameObject.SetActive(false);
            _elements.submitButton.SetButtonActive(false);

            _elements.replayButton.gameObject.SetActive(false);

            selectedButton = null;
        }

        private void SetupButtons()
        {
            if (_config.useSubmitButton)
            {
                _elements.submitButton.labelText.text = _config.submitButtonText;
            }
            
            // Layout is applied only for CoreEVTCustomResponseOptions; with other options the grid
            // keeps the settings it already has.
            if (_config.responseOptions is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.CoreEVTCustomResponseOptions responseOpts)
            {
                if (responseOpts.LayoutOption is GridLayoutGroupOptions.SimpleLayoutOptions simpleLayout)
                {
                    // The simple layout fixes only the row count; the full grid options below also
                    // set constraint type, start axis and start corner.
                    _elements.gridLayout.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                    _elements.gridLayout.constraintCount = simpleLayout.NumRows;
                }
                else if (responseOpts.LayoutOption is GridLayoutGroupOptions.GridLayoutOptions gridOptions)
                {
                    _elements.gridLayout.constraintCount = gridOptions.ConstraintCount;
                    _elements.gridLayout.constraint = GetConstraintType(gridOptions.ConstraintType);
                    _elements.gridLayout.startAxis = GetStartAxis(gridOptions.StartAxis);
                    _elements.gridLayout.startCorner = GetStartCorner(gridOptions.StartCorner);
                }

                // The reference rect and the grid cells both take the configured button size, e.g.
                // 200 by 200.
                var t = _elements.referenceRectTransform;
                t.sizeDelta = new Vector2((float)responseOpts.ButtonWidth, (float)responseOpts.ButtonHeight);

                _elements.gridLayout.cellSize = new Vector2((float)responseOpts.ButtonWidth,
                    (float)responseOpts.ButtonHeight);
                _elements.gridLayout.spacing = new Vector2((float)responseOpts.HorizontalButtonSpacing,
                    (float)responseOpts.VerticalButtonSpacing);
            }

            // Runs over all buttons, not just the used ones. The index stored here is later used
            // to look up the choice id, and empty labels keep unused buttons blank.
            for (var i = 0; i < _elements.buttons.Length; i++)
            {
                _elements.buttons[i].index = i;
                _elements.buttons[i].activeAlpha = _config.enabledButtonAlpha;
                _elements.buttons[i].inactiveAlpha = _config.disabledButtonAlpha;
                _elements.buttons[i].labelText.text = "";
                _elements.buttons[i].highlightOutline.gameObject.SetActive(false);
                // A later press replaces the recorded response time, so in submit mode the time
                // sent is that of the last tap on the selected button.
                _elements.buttons[i].AllowMultiplePresses = true;
                _elements.buttons[i].OverwriteResponseTimeOnMultiplePresses = true;
            }

            if (_config.enableSkip)
            {
                // Upper-cased first, so a configured "q" is parsed the same as "Q".
                var skipButtonKey = GeneralResponseKeyboardUtils.ParseToKeyCode(_config.skipKey.ToUpper());
                _elements.skipButton.SetKeyInput(skipButtonKey, false);
            }

            // Needs at least as many buttons as choices, or the indexing throws
            // IndexOutOfRangeException.
            for (var i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++)
            {
                // Moves the label up by its font size; with a font size of 24 the label's y
                // becomes 24.
                _elements.buttons[i].labelText.rectTransform.anchoredPosition = new Vector2(_elements.buttons[i].labelText.rectTransform.anchoredPosition.x,_elements.buttons[i].labelText.fontSize);
                _elements.buttons[i].labelText.text = _config.itemConfig.trialConfig.choices[i].label;
                _elements.buttons[i].imageFace.sprite = _config.itemConfig.trialConfig.choices[i].sprite;
                // Icon height is (ButtonHeight − label y × 1.5) × IconScaleFactor: with height
                // 200, label y 24 and scale 0.8, that is (200 − 36) × 0.8 = 131.2.
                if (_config.responseOptions is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.CoreEVTCustomResponseOptions customOpts)
                    _elements.buttons[i].imageFace.rectTransform.sizeDelta = new Vector2(_elements.buttons[i].imageFace.rectTransform.sizeDelta.x,(customOpts.ButtonHeight - _elements.buttons[i].labelText.rectTransform.anchoredPosition.y * 1.5f)
                                                                                                                                  * (float)customOpts.IconScaleFactor);
                // Shifts the icon down by half its height, e.g. to y −65.6 for the 131.2 icon
                // above.
                _elements.buttons[i].imageFace.rectTransform.anchoredPosition = new Vector2(_elements.buttons[i].imageFace.rectTransform.anchoredPosition.x,
                    -_elements.buttons[i].imageFace.rectTransform.sizeDelta.y / 2);
            }
        }

        protected override void AddListeners()
        {
            // Clears first so repeated calls don't stack duplicate handlers, which would send one
            // click as several responses.
            RemoveListeners();
            
            for (var i = 0; i < _elements.buttons.Length; i++)
            {
                // The mode is fixed here: in submit mode a tap only selects; otherwise a click
                // responds at once.
                _elements.buttons[i].clickEventWithRef.AddListener(_config.useSubmitButton
                    ? TappedMuriButton
                    : OnButtonClicked);
            }

            _elements.submitButton.clickEvent.AddListener(TappedNext);
            _elements.replayButton.onClick.AddListener(ReplaySound);

            // The skip button follows the same mode as the choice buttons.
            _elements.skipButton.clickEventWithRef.AddListener(
                _config.useSubmitButton ? TappedMuriButton : OnButtonClicked);
        }

        protected override void RemoveListeners()
        {
            for (var i = 0; i < _elements.buttons.Length; i++)
                _elements.buttons[i].clickEventWithRef.RemoveAllListeners();

            _elements.submitButton.clickEvent.RemoveAllListeners();
            _elements.replayButton.onClick.RemoveAllListeners();

            _elements.skipButton.clickEventWithRef.RemoveAllListeners();
        }

        /// <summary>
        /// The key and content arguments are ignored. With keyboard input enabled, each choice id
        /// is parsed as a key, so id "F" binds the F key; otherwise keys are cleared with
        /// KeyCode.None.
        /// </summary>
        public override void ShowElement(string key, object content = null)
        {
            for (var i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++)
            {
                if (_config.keyboardInputConfig.keyboardInputsEnabled && i < _config.itemConfig.trialConfig.choices.Length)
                {
                    var key2 = GeneralResponseKeyboardUtils.ParseToKeyCode(_config.itemConfig.trialConfig.choices[i].id);
                    _elements.buttons[i].SetKeyInput(key2, _config.keyboardInputConfig.keyLabelsEnabled);
                }
                else
                {
                    _elements.buttons[i].SetKeyInput(KeyCode.None, false);
                }
            }

            ShowButtons(true);
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            // Casts through object to the string handle; if T is not string this throws
            // InvalidCastException.
            this.responseHandle = (ISequenceResponseHandle<string>) (object)responseHandle;
        }

        public override void HideElement(string key)
        {
            ShowButtons(false);
        }

        private void ShowButtons(bool show)
        {
            // Submit and replay follow show only when enabled in the config, and are hidden
            // otherwise.
            _elements.submitButton.gameObject.SetActive(_config.useSubmitButton? show : false);
            _elements.submitButton.SetButtonActive(_config.useSubmitButton? show : false);

            _elements.replayButton.gameObject.SetActive(_config.enableReplay? show : false);

            // The skip button's object is always active, whatever enableSkip is; only its
            // interactivity follows show.
            _elements.skipButton.gameObject.SetActive(true);
            _elements.skipButton.SetButtonActive(show);

            for (var i = 0; i < _config.itemConfig.trialConfig.choices.Length; i++)
            {
                _elements.buttons[i].gameObject.SetActive(true);
                _elements.buttons[i].SetButtonActive(show);
            }

            // Buttons beyond the number of choices are hidden.
            for (var i = _config.itemConfig.trialConfig.choices.Length; i < _elements.buttons.Length; i++)
            {
                _elements.buttons[i].gameObject.SetActive(false);
                _elements.buttons[i].SetButtonActive(show);
            }
        }

        /// <summary>
        /// Direct mode: the skip button answers "Skip", and any other button answers with the id of
        /// the choice at its stored index, plus its times.
        /// </summary>
        private void OnButtonClicked(GeneralResponseButton button)
        {
            if (button == _elements.skipButton)
            {
                responseHandle?.RespondWithResponseAndStartTime("Skip",button.ResponseTime, button.ResponseTimeHardware,
                    button.StartTime, button.StartTimeHardware);
                return;
            }

            responseHandle?.RespondWithResponseAndStartTime(_config.itemConfig.trialConfig.choices[button.index].id,
                button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
        }
        
        
        /// <summary>
        /// Submit mode: the first tap enables submit. A tap on skip submits at once; any other tap
        /// only changes the selection.
        /// </summary>
        private void TappedMuriButton(GeneralResponseButton button)
        {
            _elements.submitButton.SetButtonActive(true);

            // The skip button and the choice buttons are MuriButtons, so the cast holds for every
            // button wired here.
            selectedButton = (MuriButton)button;
            
            if (selectedButton == _elements.skipButton)
            {
                TappedNext();
                return;
            }
            
            HighlightSelectedButton();
        }
        
        /// <summary>
        /// Clears every outline before outlining the selection, so at most one choice looks
        /// selected.
        /// </summary>
        private void HighlightSelectedButton()
        {
            for (var i = 0; i < _elements.buttons.Length; i++)
                _elements.buttons[i].highlightOutline.gameObject.SetActive(false);
            
            selectedButton.highlightOutline.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Also reached from the submit button. Without a selection nothing is sent, so a response
        /// needs a choice or skip to be tapped first.
        /// </summary>
        protected virtual void TappedNext()
        {
            if (selectedButton == null)
                return;
            
            if (selectedButton == _elements.skipButton)
            {
                responseHandle?.RespondWithResponseAndStartTime("Skip",selectedButton.ResponseTime, selectedButton.ResponseTimeHardware,
                    selectedButton.StartTime, selectedButton.StartTimeHardware);
                return;
            }
            
            responseHandle?.RespondWithResponseAndStartTime(_config.itemConfig.trialConfig.choices[selectedButton.index].id,
                selectedButton.ResponseTime, selectedButton.ResponseTimeHardware, selectedButton.StartTime, selectedButton.StartTimeHardware);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _trialFeedbackDone = done;
            // Buttons are disabled so no response can be sent while feedback is showing.
            ShowButtons(false);

            var feedbackProperties = (CoreEVTFeedbackProperties)properties;
            // Feedback is shown only if the duration is positive (above 0.00001) and the feedback
            // settings allow it for this outcome.
            var shouldProvideFeedback = ((_config.timingConfig.feedbackDuration > 0.00001)
                                         && _config.feedbackSettings.ShouldShowFeedback(
                                             feedbackProperties.isCorrect));

            if (shouldProvideFeedback)
            {
                _elements.feedback.ShowElement(feedbackProperties.isCorrect, _config.feedbackSettings.Emoji);
            }

            // A continue button takes priority. The view waits for its click even when no feedback
            // is shown; otherwise it waits for the feedback duration, or finishes at once.
            if (_config.useFeedbackContinueButton)
            {
                _elements.feedbackContinueButton.onClick.AddListener(FeedbackDone);
                _elements.feedbackContinueButton.gameObject.SetActive(true);
            }
            else if (shouldProvideFeedback)
            {
                RunAfterDelay(_config.timingConfig.feedbackDuration, FeedbackDone);
            }
            else
            {
                FeedbackDone();
            }
        }

        private void FeedbackDone()
        {
            // Removing the listener keeps a later trial's continue click from calling this twice.
            _elements.feedbackContinueButton.onClick.RemoveListener(FeedbackDone);
            _elements.feedback.HideElements();
            _elements.feedbackContinueButton.gameObject.SetActive(false);
            // Copies and clears the callback before invoking it, so each PresentTrialFeedback
            // calls back at most once, even if FeedbackDone runs again.
            var _ = _trialFeedbackDone;
            _trialFeedbackDone = null;
            _?.Invoke(this);
        }

        /// <summary>
        /// Cues the trial's stimulus clip (so replay can play it again) and plays it; a trial
        /// without a clip plays nothing.
        /// </summary>
        public void PlayStimulus(AudioClip clip)
        {
            _elements.audioSource.clip = clip;
            if (clip != null)
            {
                _elements.audioSource.Play();
            }
        }

        private void ReplaySound()
        {
            if (_elements.audioSource.clip != null)
            {
                _elements.audioSource.Play();
            }
            else
            {
                // Reached when PlayStimulus was last given null, or has not been called on this
                // view.
                Debug.LogError("No sound was cued to replay");
            }
        }
        
        /// <summary>
        /// Unrecognised options fall back to Horizontal; GetStartCorner falls back to UpperLeft and
        /// GetConstraintType to Flexible.
        /// </summary>
        private GridLayoutGroup.Axis GetStartAxis(GridLayoutGroupOptions.IStartAxis axis)
        {
            if (axis is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.StartAxisHorizontal)
                return GridLayoutGroup.Axis.Horizontal;
            if (axis is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.StartAxisVertical)
                return GridLayoutGroup.Axis.Vertical;
            return GridLayoutGroup.Axis.Horizontal;
        }

        private GridLayoutGroup.Corner GetStartCorner(GridLayoutGroupOptions.IStartCorner corner)
        {
            if (corner is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.StartCornerUpperLeft)
                return GridLayoutGroup.Corner.UpperLeft;
            if (corner is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.StartCornerUpperRight)
                return GridLayoutGroup.Corner.UpperRight;
            if (corner is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.StartCornerLowerLeft)
                return GridLayoutGroup.Corner.LowerLeft;
            if (corner is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.StartCornerLowerRight)
                return GridLayoutGroup.Corner.LowerRight;
            return GridLayoutGroup.Corner.UpperLeft;
        }

        private GridLayoutGroup.Constraint GetConstraintType(GridLayoutGroupOptions.IGridLayoutConstraintType constraint)
        {
            if (constraint is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.NoConstraint)
                return GridLayoutGroup.Constraint.Flexible;
            if (constraint is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.RowConstraint)
                return GridLayoutGroup.Constraint.FixedRowCount;
            if (constraint is SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.ColumnConstraint)
                return GridLayoutGroup.Constraint.FixedColumnCount;
            return GridLayoutGroup.Constraint.Flexible;
        }
    }
}
