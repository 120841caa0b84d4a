/*
 * Collects a UFOV trial's two-part answer. Presenting shows the focus prompt and buttons. A focus
 * tap hides them and asks the shared spokes view to offer its line buttons. A spoke tap stamps the
 * response time and reports the spoke through TappedButton. The responder reads SelectedFocus,
 * SelectedTarget, SelectedTargetLocation and ResponseTime when it builds its output, and on a
 * timeout it calls HandleTimeout to clear the prompt and lines. PresentTrialFeedback keeps the
 * done callback until a timed delay has passed and the spokes' feedback and lines are hidden.
 */
using System;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Ufov
{
    /// <summary>
    /// Two-part response: first which central stimulus was shown (focus buttons, 0 = long,
    /// 1 = short), then which spoke held the target (the spokes' line buttons).
    /// </summary>
    public class UfovResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        protected UfovResponseViewElements _elements => Elements as UfovResponseViewElements;
        protected UfovResponseViewConfig _config => Config as UfovResponseViewConfig;
        /// <summary>
        /// The spokes view is reached through the trial's item config, not this view's elements, so
        /// it can only be used once Config is a UfovResponseViewConfig with an itemConfig set.
        /// </summary>
        protected UfovSpokesView _spokesView => _config.itemConfig.sharedView;

        /// <summary>
        /// Only TappedTarget sets the response time, and DoPresent does not reset it, so after a
        /// trial with no spoke tap it still holds an earlier trial's stamp; the responder writes -1
        /// instead on a timeout.
        /// </summary>
        protected double _responseTime;
        protected int _selectedFocus = -1;
        protected int _selectedTarget = -1;
        protected Action<ITaskTrialFeedback> _feedbackDone;

        public int SelectedFocus => _selectedFocus;
        public int SelectedTarget => _selectedTarget;
        public double ResponseTime => _responseTime;

        /// <summary>
        /// The spoke i sits at 270 - 45 * i degrees; the location is that angle, -1 gives "None".
        /// </summary>
        public string SelectedTargetLocation => _selectedTarget < 0
            ? "None"
            : (((270 - 45 * _selectedTarget) % 360 + 360) % 360).ToString();

        /// <summary>
        /// Both selections go back to -1, so the guard in TappedFocus accepts the first focus tap
        /// of the new trial.
        /// </summary>
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _selectedButtonNum = -1;
            _selectedFocus = -1;
            _selectedTarget = -1;
            PresentFocusPrompt();
            return false;
        }

        protected override bool DoDismiss()
        {
            HideFocusPrompt();
            _spokesView?.DismissLines();
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        /// <summary>
        /// The shared elements are optional and are skipped when null, but the two focus buttons
        /// must be assigned.
        /// </summary>
        private void PresentFocusPrompt()
        {
            var shared = _elements.sharedElements;
            if (shared != null)
            {
                shared.focusResponsePromptContainer.gameObject.SetActive(true);
                shared.focusResponsePromptImage.sprite = _config.itemConfig.querySprite;
            }
            _elements.buttonFocusA.gameObject.SetActive(true);
            _elements.buttonFocusB.gameObject.SetActive(true);
        }

        private void HideFocusPrompt()
        {
            _elements.sharedElements?.focusResponsePromptContainer.gameObject.SetActive(false);
            _elements.buttonFocusA.gameObject.SetActive(false);
            _elements.buttonFocusB.gameObject.SetActive(false);
        }

        protected override void AddListeners()
        {
            // Clearing first keeps repeated AddListeners calls from stacking duplicate handlers on
            // the focus buttons.
            RemoveListeners();
            _elements.buttonFocusA.onClick.AddListener(() => TappedFocus(0));
            _elements.buttonFocusB.onClick.AddListener(() => TappedFocus(1));
        }

        protected override void RemoveListeners()
        {
            _elements.buttonFocusA.onClick.RemoveAllListeners();
            _elements.buttonFocusB.onClick.RemoveAllListeners();
        }

        /// <summary>The focus answer hides the prompt and offers the spokes' lines.</summary>
        protected void TappedFocus(int index)
        {
            // Once a focus is chosen, later focus taps are ignored until DoPresent resets the
            // value to -1.
            if (_selectedFocus != -1) return;
            _selectedFocus = index;
            RemoveListeners();
            HideFocusPrompt();
            // The spokes view calls TappedTarget with the number of the spoke that was tapped.
            _spokesView.PresentLines(true, TappedTarget);
        }

        protected void TappedTarget(int spokeNumber)
        {
            // The time is stamped at the tap itself, before the base TappedButton passes the spoke
            // on.
            _responseTime = Epoch.Time;
            _selectedTarget = spokeNumber;
            _spokesView.ShowFeedbackRegistered(spokeNumber);
            TappedButton(spokeNumber);
        }

        /// <summary>The responder finishes a timed-out trial itself; this only clears the prompts.</summary>
        public void HandleTimeout()
        {
            // The selections are left as they are, so a focus chosen before the timeout still
            // reaches the output while the target stays -1.
            RemoveListeners();
            HideFocusPrompt();
            _spokesView.DismissLines();
        }

        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // The callback is kept so that FeedbackDone can call it later from the delayed action.
            _feedbackDone = done;
            var feedbackProperties = properties as UfovFeedbackProperties;
            // Properties of any other type skip the feedback, and done is called at once.
            if (feedbackProperties == null)
            {
                FeedbackDone();
                return;
            }
            ShowFeedback(feedbackProperties);
            // Timed-out trials wait timedoutFeedbackTime and answered trials wait feedbackTime,
            // both taken from this view's timing config.
            var time = feedbackProperties.isTimeout ? _config.timingConfig.timedoutFeedbackTime : _config.timingConfig.feedbackTime;
            RunAfterDelay(time, () =>
            {
                HideFeedback(feedbackProperties);
                FeedbackDone();
            });
        }

        /// <summary>
        /// Does nothing here; the practice view overrides it to mark the chosen spoke.
        /// </summary>
        protected virtual void ShowFeedback(UfovFeedbackProperties properties)
        {
        }

        protected virtual void HideFeedback(UfovFeedbackProperties properties)
        {
            // _selectedTarget is -1 here when no spoke was tapped.
            _spokesView.HideFeedback(_selectedTarget);
            _spokesView.DismissLines();
        }

        protected void FeedbackDone()
        {
            // The field is cleared before the call, so a second FeedbackDone, or one made from
            // inside the callback, invokes nothing.
            var callback = _feedbackDone;
            _feedbackDone = null;
            callback?.Invoke(this);
        }
    }

    /// <summary>
    /// Practice response: the chosen spoke is marked correct or incorrect during feedback.
    /// </summary>
    public class UfovPracticeResponseView : UfovResponseView
    {
        protected override void ShowFeedback(UfovFeedbackProperties properties)
        {
            // Timeouts get no mark. The spoke comes from the feedback properties, not from
            // _selectedTarget.
            if (!properties.isTimeout)
                _spokesView.ShowFeedbackCorrect(properties.selectTarget, properties.isTargetCorrect);
        }
    }

    public class UfovResponseViewConfig : ITaskViewConfig
    {
        public UfovTimingConfig timingConfig;
        public UfovItemConfig itemConfig;
    }

    /// <summary>
    /// Scene references for the response: the two focus buttons and the elements shared with the
    /// stimulus view (the focus prompt).
    /// </summary>
    public class UfovResponseViewElements : GeneralTaskResponseViewElements
    {
        /// <summary>
        /// May be null; PresentFocusPrompt and HideFocusPrompt both check it.
        /// </summary>
        public UfovStimRespSharedElements sharedElements;
        public Button buttonFocusA;
        public Button buttonFocusB;
    }
}
