/*
 * Shows the answer buttons for a trial and records when they appeared and when one was tapped.
 * DoPresent sets ResponseTime to -1 and starts a coroutine. The coroutine waits the inter-trial
 * interval plus the stimulus duration, stamps TimeOfPresentation, clears the input, builds the
 * buttons through the elements and registers the tap handler. A tap records the epoch before
 * passing the index on. Feedback disables the buttons and shows a positive or negative mark as the
 * testing features allow. After a delay it hides the mark and calls the stored done handler once.
 */
using System;
using System.Collections;
using Stimuli;
using Stimuli.BKBSentences;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Utility;
using _Tasks._EFMat.Shared.GTP;
using _Tasks._EFMat.Shared.Time;

namespace VoiceTask
{
    public class VoiceTaskResponseView : GeneralTaskResponseView, ITaskTrialFeedback

    {
        private Action<ITaskTrialFeedback> _feedbackDone;
        private VoiceTaskResponseViewElements _elements => Elements as VoiceTaskResponseViewElements;
        private VoiceTaskResponseViewConfig _config => Config as VoiceTaskResponseViewConfig;
        
        /// <summary>
        /// -1 means no answer; SetTimedOut and ResetResponseValues both write that value.
        /// </summary>
        public int InputBKB { get; protected set; }
        public bool TimedOut { get; private set; }
        public double TimeOfPresentation { get; private set; }
        public double ResponseTime { get; private set; }

        public VoiceTaskResponseView(VoiceTaskResponseViewConfig config)
        {
            Config = config;
        }

        protected override bool DoPresent()
        {
            ResponseTime = -1;

            _elements.StartCoroutine(WaitForInterStimulusInterval());

            return false;
        }

        private void ResetResponseValues()
        {
            InputBKB = -1;
            TimedOut = false;
        }

        protected override void AddListeners()
        {
            // The elements keep this handler, and ApplyConfig attaches it to each button it spawns
            // when a handler is already stored.
            _elements.SetCallback(OnButtonTapped);
        }

        protected override void RemoveListeners()
        {
        }

        private void OnButtonTapped(int index)
        {
            // The epoch is stored before TappedButton runs, so the responder's ConstructOutput
            // finds the tap time already set when it reads ResponseTime.
            ResponseTime = Epoch.Time;
            TappedButton(index);
        }


        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            var feedbackProperties = GtpHelper.CastToConcreteType<VoiceTaskFeedbackProperties>(properties);
            
            _elements.DisableButtons();
            
            // The close-out is scheduled before the result is drawn, with a delay of 1 passed to
            // RunAfterDelay; FeedbackDone then hides the mark and releases the handler.
            RunAfterDelay(1, FeedbackDone);
            
            ShowResult(feedbackProperties.ObstacleResult);
        }

        private void ShowResult(VoiceTaskObstacleResult result)
        {
            Debug.Log($"[VoiceTaskTaskStimulusView] ShowResult - correct: {result.IsCorrect}\n");
            Debug.Log($"[VoiceTaskTaskStimulusView] ShowResult - timed out: {result.TimedOut}\n");

            // Positive means correct and not timed out. A correct answer that timed out falls into
            // the negative branch and shows only if negative feedback display is enabled.
            bool showPositive = result.IsCorrect  && !result.TimedOut;
            bool showFeedback = showPositive && _config.AssessmentInfo.TestingFeatures.GetDisplayFeedbackPositive();
            bool showNegative = !showPositive && _config.AssessmentInfo.TestingFeatures.GetDisplayFeedbackNegative();

            if (showFeedback || showNegative)
            {
                _elements.ShowFeedback(showPositive, _config.AssessmentInfo.TestingFeatures.GetFeedbackType());
            }
        }

        private void FeedbackDone()
        {
            _elements.HideFeedback();
            // The handler is cleared before it is invoked, so a repeated FeedbackDone cannot call
            // done twice.
            var handler = _feedbackDone;
            _feedbackDone = null;
            handler?.Invoke(this);
        }
        
        /// <summary>
        /// Called from the responder's OnTimeout. It clears the input to -1 so a timed-out trial
        /// carries no answer index.
        /// </summary>
        public void SetTimedOut()
        {
            TimedOut = true;
            InputBKB = -1;
        }

        private IEnumerator WaitForInterStimulusInterval()
        {
            var kMilliSecondsToSeconds = 0.001;

            var interTrialTime = _config.TimingConfig.TrialsIntervalMs?.GetInterTrialTime() * kMilliSecondsToSeconds;
            var stimDuration = _config.StimulusDuration;

            // For example, a 1500 ms interval and a StimulusDuration of 2.0 wait 1.5 + 2.0 = 3.5
            // seconds before the buttons are built.
            yield return new WaitForSeconds((float)interTrialTime + (float)stimDuration);

            TimeOfPresentation = Epoch.Time;
            
            ResetResponseValues();

            _elements.container.gameObject.SetActive(true);
            _elements.ApplyConfig(_config);
            AddListeners();
            
        }

        /// <summary>
        /// The responder adds this value to its timeout so the waiting time before the buttons
        /// appear is not counted against the participant.
        /// </summary>
        public double GetStimuliDuration()
        {
            return _config.StimulusDuration;
        }

    }
}
