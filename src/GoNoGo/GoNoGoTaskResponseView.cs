/*
 * Runs the response screen for one Go/No-Go trial. DoPresent shows the collectible and navigation
 * groups, sets which response buttons appear, and clears the last trial's results. The listeners
 * send each collectible or navigation answer to AddCollectibleResponse or AddNavResponse, which
 * store it and answer any pending sequence handle with 0. The sequence hands over that handle
 * through OnSequenceResponseNeeded under the key "Response", and reads the stored results back
 * through the IGoNoGoResponseSource getters. Feedback shows an element for FeedbackDuration and
 * then calls the stored done callback, and an abort answers the handle with -1.
 */
using System;
using System.Collections.Generic;
using CoreSequence;
using TaskPattern;
using TaskPattern.Effects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using _Tasks._EFMat.Shared.GTP;

namespace GoNoGo {
    public class GoNoGoTaskResponseView : GeneralTaskResponseView, ITaskTrialFeedback, IGoNoGoResponseSource {
        /// <summary>
        /// Set only by OnSequenceResponseNeeded for key "Response" and cleared in DoPresent. While
        /// it is null, answers are still stored but nothing is signalled.
        /// </summary>
        protected ISequenceResponseHandle<int> responseHandle;

        /// <summary>
        /// These `as` casts give null when Elements or Config has another type, and no member
        /// checks for that before using them.
        /// </summary>
        protected GoNoGoTaskResponseViewElements _elements => Elements as GoNoGoTaskResponseViewElements;
        protected GoNoGoTaskResponseViewConfig _config => Config as GoNoGoTaskResponseViewConfig;

        /// <summary>
        /// Each new answer replaces the previous one, so only the latest collectible and nav
        /// responses of a trial are kept.
        /// </summary>
        protected GoNoGoCollectibleResponse collectibleResponse;
        private GoNoGoNavResponse navResponse;

        /// <summary>
        /// Held between PresentTrialFeedback and FeedbackDone.
        /// </summary>
        protected Action<ITaskTrialFeedback> _feedbackDone;

        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);

            _elements.CollectibleGroup.gameObject.SetActive(true);
            // The collectible count is reset before Present, so a remedial pass starts its
            // collectibles from the beginning.
            if (_config.ShouldResetForRemedial)
                _elements.CollectibleGroup.ResetNumCollectiblesHandled();


            _elements.CollectibleGroup.Present(_config);

            // When nav buttons are hidden, NavGroup.Present is never called, so no navigation
            // stimulus is dispatched for this trial.
            if (!_config.hideNavButtons)
                _elements.NavGroup.Present(_config);
            else
                _elements.NavGroup.HideNavStimuli();

            PresentResponseButtons(_config.buttonLayout);

            // Clean up for next trial
            collectibleResponse = null;
            // The handle is dropped so an answer in this trial can't reach the previous trial's
            // handle; the sequence must supply a new one.
            navResponse = null;
            responseHandle = null;

            return false; // Presentation is immediate
        }

        protected override void AddListeners() {
            // onClick.AddListener adds to the existing handlers, so they are removed first to stop
            // repeated calls from stacking duplicates.
            RemoveListeners();

            // The main button and the left button both forward to the collectible group. The right
            // button gets no click listener here.
            _elements.button.onClick.AddListener(() => OnButtonClicked());
            _elements.leftResponseButton.onClick.AddListener(() => OnButtonClicked());


            _elements.NavGroup.AddListeners(AddNavResponse);
            _elements.CollectibleGroup.AddListeners(AddCollectibleResponse);
        }

        protected override void RemoveListeners() {
            _elements.button.onClick.RemoveAllListeners();
            _elements.leftResponseButton.onClick.RemoveAllListeners();
            _elements.NavGroup.RemoveAllListeners();
            _elements.CollectibleGroup.RemoveAllListeners();
        }

        /// <summary>
        /// Both answer kinds call Respond with the same value 0, so the sequence has to read the
        /// getters to tell them apart.
        /// </summary>
        private void AddCollectibleResponse(double appearTime, double responseTime) {
            Debug.Log($"Adding collectible response: AppearTime={appearTime}, ResponseTime={responseTime}");

            collectibleResponse = new GoNoGoCollectibleResponse() {
                AppearTimeEpoch = appearTime,
                ResponseTimeEpoch = responseTime
            };

            responseHandle?.Respond(0);
        }

        private void AddNavResponse(List<GoNoGoDirection> directions, int index, double appearTime, double responseTime) {
            navResponse = new GoNoGoNavResponse() {
                Index = index,
                Directions = directions,
                AppearTimeEpoch = appearTime,
                ResponseTimeEpoch = responseTime,
            };

            responseHandle?.Respond(0);
        }

        private void OnButtonClicked() {
            _elements.CollectibleGroup.OnCollectibleClicked();
        }

        /* IGoNoGoResponseSource */
        public GoNoGoCollectibleResponse GetCollectibleResponse() => collectibleResponse;
        public GoNoGoNavResponse GetNavResponse() => navResponse;

        /* ITaskTrialFeedback */
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
            // The element is shown only when the cast succeeds and FeedbackDuration is nonzero.
            // The delay still runs in every case, so done is always called, immediately when the
            // duration is 0.
            var feedbackProperties = properties.CastToConcreteType<GoNoGoTaskFeedbackProperties>();
            _feedbackDone = done;

            if (feedbackProperties != null && _config.FeedbackDuration != 0) {
                _elements.feedbackElements.ShowElement(feedbackProperties.CollectibleCorrect, _config.FeedbackSettings.Emoji);
            }

            RunAfterDelay((float)_config.FeedbackDuration, FeedbackDone);
        }

        /// <summary>
        /// The callback is cleared after it is invoked, so a second call does not report completion
        /// twice.
        /// </summary>
        public void FeedbackDone() {
            _elements.feedbackElements.HideElements();
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }

        /// <summary>
        /// Left shows only the left button, Right shows only the right button, and Both or any
        /// other value shows both. Interactable is reset only on the main and left buttons.
        /// </summary>
        public void PresentResponseButtons(GoNoGoButtonLayout buttonLayout) {
            _elements.leftResponseButton.interactable = true;
            _elements.button.interactable = true;

            if (buttonLayout == GoNoGoButtonLayout.Left) {
                _elements.leftResponseButton.gameObject.SetActive(true);
                _elements.rightResponseButton.gameObject.SetActive(false);
            }
            else if (buttonLayout == GoNoGoButtonLayout.Right) {
                _elements.leftResponseButton.gameObject.SetActive(false);
                _elements.rightResponseButton.gameObject.SetActive(true);
            }
            else if (buttonLayout == GoNoGoButtonLayout.Both) {
                _elements.leftResponseButton.gameObject.SetActive(true);
                _elements.rightResponseButton.gameObject.SetActive(true);
            }
            else {
                _elements.leftResponseButton.gameObject.SetActive(true);
                _elements.rightResponseButton.gameObject.SetActive(true);
            }
        }

        /* ITutorialHandler */
        public override void ShowElement(string key, object content = null) {
            // Other keys are ignored. This toggles the Button component's enabled flag, which is
            // separate from the interactable flag that PresentResponseButtons sets.
            if (key == "Response") {
                _elements.CollectibleGroup.Show();
                _elements.button.enabled = true;
            }
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle) {
            if (key == "Response") {
                // If T is not int, the `as` cast gives null and the view then has no handle.
                this.responseHandle = responseHandle as ISequenceResponseHandle<int>;
            }
        }

        public override void HideElement(string key) {
            if (key == "Response") {
                _elements.CollectibleGroup.Hide();
                _elements.button.enabled = false;
            }
        }

        protected override void RequestAbort(AbortRequest abortRequest) {
            responseHandle?.SetAbortRequest(abortRequest);
            // The abort request is attached before Respond, so the receiver can see why it got -1.
            responseHandle?.Respond(-1); // Abort immediately
        }

        /// <summary>
        /// pause and unpause broadcast a bool event. endTrial acts like a button click. Unknown ids
        /// are passed on as tutorial actions.
        /// </summary>
        public override void HandleSequenceEvent(ISequenceEvent e) {
            switch (e.Id) {
                case "pause":
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.AddListenerCustom2, true);
                    break;
                case "unpause":
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.AddListenerCustom2, false);
                    break;
                case "OverrideResult":
                    // OverrideResult builds the results without user input. ResponseTimeEpoch
                    // becomes 1 if the stimulus is correct and 0 otherwise, instead of a clock
                    // time.
                    collectibleResponse = new GoNoGoCollectibleResponse() {
                        AppearTimeEpoch = 0,
                        ResponseTimeEpoch = _config.CollectibleStimulus.IsCorrect ? 1 : 0
                    };
                    int index = 0;
                    // SharedNavStimuli must have at least one entry, or this indexing throws.
                    var navStim = _config.SharedNavStimuli[index];
                    navResponse = new GoNoGoNavResponse() {
                        Index = index,
                        Directions = navStim.Directions
                    };
                    break;
                case "endTrial":
                    OnButtonClicked();
                    break;
                default:
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.DoTutorialAction, e.Id);
                    break;
            }
        }
    }
}
