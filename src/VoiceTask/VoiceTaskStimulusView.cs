/*
 * Presents the spoken stimulus of a trial. PreparePresent shows or hides the parameter panel as
 * the testing features say. DoPresent activates the container and starts a coroutine that waits
 * the inter-trial interval, then plays the item's audio streams in order through the elements.
 * Trial feedback only logs correctness and releases the done handler after a short delay, clearing
 * it first so it fires once.
 */
using System;
using System.Collections;
using TaskPattern;
using UnityEngine;
using RALNOFEN.Audio;
using RALNOFEN.UI.Panels;
using LightJson;
using TMPro;
using UnityEngine.UI;
using Utility;

namespace VoiceTask
{
    using _Tasks._EFMat.Shared.GTP;

    public class VoiceTaskStimulusView : GeneralTaskView, ITaskTrialFeedback
    {
        private Action<ITaskTrialFeedback> _feedbackDone;
        private VoiceTaskStimulusViewElements _elements => Elements as VoiceTaskStimulusViewElements;
        private VoiceTaskStimulusViewConfig _config => Config as VoiceTaskStimulusViewConfig;

        protected override void PreparePresent()
        {
            ShowParameterPanel();
        }

        /// <summary>
        /// The panel text is filled only when the panel is shown.
        /// </summary>
        protected virtual void ShowParameterPanel()
        {
            var showParameters = _config.AssessmentInfo.TestingFeatures.GetDisplayParameters();
            _elements.ParameterPanelViewElements.gameObject.SetActive(showParameters);
            if (showParameters)
            {
                _elements.ParameterPanelViewElements.ParameterText.text = _config.AssessmentInfo.GetControlledParameterDisplay();
            }
        }

        protected override bool DoPresent()
        {
            _elements.Container.gameObject.SetActive(true);
            _elements.StartCoroutine(WaitForInterStimulusInterval());

            return false;
        }

        private void OnStreakFinished()
        {
            PresentDone();
        }

        protected override bool DoDismiss()
        {
            return false;
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            var feedbackProperties = GtpHelper.CastToConcreteType<VoiceTaskFeedbackProperties>(properties);
            
           
            // Scheduled before ShowResult; this 0.1 delay is much shorter than the 1 the response
            // view uses for its own feedback.
            RunAfterDelay(0.1f, FeedbackDone);
            
            ShowResult(feedbackProperties.ObstacleResult.IsCorrect);
        }

        private void ShowTimedOut()
        {
            Debug.Log("[VoiceTaskStimulusView] ShowTimedOut\n");
        }

        private void ShowResult(bool isCorrect)
        {
            Debug.Log($"[{nameof(VoiceTaskStimulusView)}] ShowResult - correct: {isCorrect}\n");
        }

        private void FeedbackDone()
        {
            var handler = _feedbackDone;
            _feedbackDone = null;
            handler?.Invoke(this);
        }

        private IEnumerator WaitForInterStimulusInterval()
        {
            var kMilliSecondsToSeconds = 0.001;

            // The response view waits this interval plus StimulusDuration, so if both views start
            // together its buttons appear StimulusDuration seconds after playback begins.
            var interTrialTime = _config.TimingConfig.TrialsIntervalMs?.GetInterTrialTime() * kMilliSecondsToSeconds;

            yield return new WaitForSeconds((float)interTrialTime);

            Debug.Log($"Presenting speech Stimulus with answer = {_config.ItemConfig.correctAnswer}");
            // With no audio array nothing plays, and the coroutine ends after the wait.
            if (_config.ItemConfig.AudioStimulus != null)
            {
                _elements.AudioStimPlayer.gameObject.SetActive(true);
                _elements.AudioStimPlayer.Stop(false);
                _elements.PlayStreams(_config.ItemConfig.AudioStimulus);
            }
        }
    }
}
