/*
 * Presents a foraging trial's audio stimulus and handles trial feedback in the non-gamified view.
 * Before presenting, it shows or hides the parameter panel according to the assessment's testing
 * features. Presenting resets and plays the item's audio stimulus. Feedback logs the result and
 * reports completion 0.1 s later through the stored callback.
 */
using System;
using RALNOFEN.Audio;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using Stimuli;
using TaskPattern;
using UnityEngine;
using AssessmentInfo = Stimuli.AssessmentInfo;

namespace ForagingTask
{
    public class ForagingTaskStimulusView : GeneralTaskView, ITaskTrialFeedback
    {
        private ForagingTaskStimulusViewElements _elements => Elements as ForagingTaskStimulusViewElements;
        private ForagingTaskStimulusViewConfig _config => Config as ForagingTaskStimulusViewConfig;
        private Action<ITaskTrialFeedback> _feedbackDone;

        protected override void PreparePresent()
        {
            ShowParameterPanel();
        }

        /// <summary>
        /// The panel text is written only when the panel is shown.
        /// </summary>
        protected virtual void ShowParameterPanel()
        {
            var areParametersVisible = _config.AssessmentInfo.TestingFeatures.GetDisplayParameters();
            _elements.ParameterPanelViewElements.gameObject.SetActive(areParametersVisible);

            if (areParametersVisible)
                _elements.ParameterPanelViewElements.ParameterText.text =
                    _config.AssessmentInfo.GetControlledParameterDisplay();
        }

        protected override bool DoPresent()
        {
            _elements.Container.gameObject.SetActive(true);
            
            ForagingTaskItemConfig itemConfig = _config.ItemConfig;
            if (itemConfig.AudioStimulus != null)
            {
                // Reset makes the stream play from its start even if it has been played before.
                itemConfig.AudioStimulus.Reset();

                _elements.AudioStimPlayer.gameObject.SetActive(true);
                // Any clip still playing is stopped before the new stream starts.
                _elements.AudioStimPlayer.Stop();
                _elements.AudioStimPlayer.PlayStream(itemConfig.AudioStimulus);
                
            }
            else
            {
                // Presenting a trial whose item config has no audio stimulus is treated as an
                // error.
                throw new MissingReferenceException(
                    $"Both audio and image stimulus elements are null inside the {typeof(ForagingTaskStimulusViewElements)} class attached to the {_elements.gameObject.name} game object.");
            }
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

        /// <summary>
        /// The done callback is stored before the delayed call is scheduled, because FeedbackDone
        /// reads it. ShowResult only logs the result.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            var foragingProperties = _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskFeedbackProperties>(properties);
            RunAfterDelay(0.1F, FeedbackDone);
            ShowResult(foragingProperties.ObstacleResult.IsCorrect);
        }
        
        private void ShowTimedOut()
        {
            Debug.Log("[ForagingTaskStimulusView] ShowTimedOut\n");
        }

        private void ShowResult(bool isCorrect)
        {
            Debug.Log($"[{nameof(ForagingTaskStimulusView)}] ShowResult - correct: {isCorrect}\n");
        }

        /// <summary>
        /// The field is cleared before the callback runs. Each stored callback is therefore invoked
        /// at most once, and a callback that starts new feedback can store its own.
        /// </summary>
        private void FeedbackDone()
        {
            Action<ITaskTrialFeedback> done = _feedbackDone;
            _feedbackDone = null;
            done?.Invoke(this);
        }
    }
}
