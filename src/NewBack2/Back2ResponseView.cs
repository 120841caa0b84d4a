/*
 * Shows two answer buttons, A at index 0 and B at index 1, and reports a click to the sequence
 * through the response handle it was last given. On present it labels the buttons and leaves them
 * visible but inactive; the sequence then hands over a handle, ShowElement makes the buttons
 * active, a click answers with the button's index and timings, and HideElement makes them inactive
 * again. After the trial, PresentTrialFeedback shows correct or incorrect feedback for the
 * configured duration and then calls the stored done callback.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;
using NewMuri;
using JALVOTIA.Core;
using CoreSequence;

namespace NewBack2
{
    public class Back2ResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        private ISequenceResponseHandle<int> responseHandle = null;
        /// <summary>
        /// Setup runs once per view instance, so only the config seen at the first present decides
        /// the button alphas and key bindings.
        /// </summary>
        private bool buttonsSetup = false;

        protected System.Action<ITaskTrialFeedback> _trialFeedbackDone;

        private Back2ResponseViewElements _elements
        {
            get { return Elements as Back2ResponseViewElements; }
        }

        private Back2ResponseViewConfig _config
        {
            get { return Config as Back2ResponseViewConfig; }
        }

        protected override bool DoPresent()
        {
            if (!buttonsSetup)
            {
                SetupButtons();
                buttonsSetup = true;
            }

            _elements.container.gameObject.SetActive(true);
            _elements.buttonA.labelText.text = _config.itemConfig.choiceA;
            _elements.buttonB.labelText.text = _config.itemConfig.choiceB;
            
            // Clearing the handle means a click before the sequence issues a new one is dropped by
            // the null check in OnButtonClicked.
            responseHandle = null;
            ShowButtons(false);

            return false;
        }

        private void SetupButtons()
        {
            _elements.buttonA.index = 0;
            _elements.buttonB.index = 1;

            _elements.buttonA.activeAlpha = _config.enabledButtonAlpha;
            _elements.buttonA.inactiveAlpha = _config.disabledButtonAlpha;

            _elements.buttonB.activeAlpha = _config.enabledButtonAlpha;
            _elements.buttonB.inactiveAlpha = _config.disabledButtonAlpha;

            if (_config.keyboardInputConfig.keyboardInputsEnabled)
            {
                // The parsed list needs at least two keys: the first goes to button A, the second
                // to button B.
                List<KeyCode> parsedKeyCodeList = GeneralResponseKeyboardUtils.ParseToKeyCodeList(_config.keyboardInputConfig.keyListString);

                _elements.buttonA.SetKeyInput(parsedKeyCodeList[0], _config.keyboardInputConfig.keyLabelsEnabled);
                _elements.buttonB.SetKeyInput(parsedKeyCodeList[1], _config.keyboardInputConfig.keyLabelsEnabled);
            }
            else {
                _elements.buttonA.SetKeyInput(KeyCode.None, false);
                _elements.buttonB.SetKeyInput(KeyCode.None, false);
            }
        }

        protected override void AddListeners()
        {
            // Removing first keeps repeated calls from registering OnButtonClicked twice, which
            // would answer the same click twice.
            RemoveListeners();

            _elements.buttonA.clickEventWithRef.AddListener(OnButtonClicked);
            _elements.buttonB.clickEventWithRef.AddListener(OnButtonClicked);
        }

        protected override void RemoveListeners()
        {
            _elements.buttonA.clickEventWithRef.RemoveAllListeners();
            _elements.buttonB.clickEventWithRef.RemoveAllListeners();
        }

        /// <summary>
        /// The key and content are ignored; any show request makes both buttons active.
        /// </summary>
        public override void ShowElement(string key, object content = null)
        {
            ShowButtons(true);
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            // The cast assumes T is int; any other type throws InvalidCastException here.
            this.responseHandle = (ISequenceResponseHandle<int>)responseHandle;
        }

        public override void HideElement(string key)
        {
            ShowButtons(false);
        }

        /// <summary>
        /// Both objects are always set active; only SetButtonActive changes, so hidden here means
        /// visible but inactive.
        /// </summary>
        private void ShowButtons(bool show)
        {
            _elements.buttonA.gameObject.SetActive(true);
            _elements.buttonB.gameObject.SetActive(true);
            
            _elements.buttonA.SetButtonActive(show);
            _elements.buttonB.SetButtonActive(show);
        }

        private void OnButtonClicked(GeneralResponseButton button)
        {
            // Handle the selection
            responseHandle?.RespondWithResponseAndStartTime(button.index, button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done)
        {

            _trialFeedbackDone = done;

            ShowButtons(false);
            Back2FeedbackProperties feedbackProperties = (Back2FeedbackProperties)properties;
            // If feedback duration is effectively zero or the feedback configuration says to not show feedback, instantly call feedback done and return
            if (_config.timingConfig.feedbackDuration <= 1e-05f || !_config.feedbackSettings.ShouldShowFeedback(feedbackProperties.isCorrect))
            {
                FeedbackDone();
            }
            // Otherwise, show the proper feedback and wait for the correct duration before hiding and finishing
            else
            {
                _elements.feedback.ShowElement(feedbackProperties.isCorrect, _config.feedbackSettings.Emoji);


                // The feedback stays up for feedbackDuration seconds, 0.5 by default, before
                // FeedbackDone hides it.
                RunAfterDelay(_config.timingConfig.feedbackDuration, FeedbackDone);
            }

        }

        /// <summary>
        /// Hides the feedback and completes the step; the callback is cleared before it is invoked,
        /// so a second call finds null and does nothing.
        /// </summary>
        void FeedbackDone()
        {
            _elements.feedback.HideElements();

            System.Action<ITaskTrialFeedback> trialFeedbackDone = _trialFeedbackDone;
            _trialFeedbackDone = null;
            trialFeedbackDone?.Invoke(this);
        }
    }

    /// <summary>
    /// Built fresh for each trial by Back2Task.NextResponseViewConfig.
    /// </summary>
    public class Back2ResponseViewConfig : ITaskViewConfig
    {
        public Back2ItemConfig itemConfig;
        public Back2TimingConfig timingConfig;
        public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
        public float enabledButtonAlpha;
        public float disabledButtonAlpha;
        public MuriFeedbackSettings feedbackSettings;
    }

}
