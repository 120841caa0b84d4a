/*
 * Presents one trial's stimulus, as an audio clip or an image, along with an optional parameter
 * panel, and also serves as a trial-feedback target. PreparePresent sets up the panel before
 * DoPresent shows the stimulus. Its feedback step only logs the result, then calls the done
 * callback after 0.1 seconds.
 */
using System;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Audio;
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskStimulusView : GeneralTaskView, ITaskTrialFeedback
    {
        private Action<ITaskTrialFeedback> _feedbackDone;

        DirectionTaskStimulusViewElements _elements => Elements as DirectionTaskStimulusViewElements;
        DirectionTaskStimulusViewConfig _config => Config as DirectionTaskStimulusViewConfig;

        protected override void PreparePresent() => ShowParameterPanel();

        /// <summary>
        /// Visibility is read from the assessment's testing features on every call; when the panel
        /// is hidden its text is also cleared.
        /// </summary>
        protected virtual void ShowParameterPanel()
        {
            Debug.Log("ShowParameterPanel");
            
            bool showPanel = _config.AssessmentInfo.TestingFeatures.GetDisplayParameters();
            _elements.ParameterPanelViewElements.gameObject.SetActive(showPanel);
            
            if(showPanel)
                _elements.ParameterPanelViewElements.ParameterText.text = _config.AssessmentInfo.GetControlledParameterDisplay();
            else
                _elements.ParameterPanelViewElements.ParameterText.text = "";
        }
        
        protected override bool DoPresent()
        {
            _elements.Container.gameObject.SetActive(true);
            
            DirectionTaskItemConfig itemConfig = _config.ItemConfig;
            
            Debug.Log(string.Format("Presenting Stimulus with direction = {0}", itemConfig.StimDirection));

            // Audio wins over image, so an item carrying both plays only its audio. The stimulus
            // is reset and the player stopped before the new stream starts.
            if (itemConfig.AudioStimulus!=null)
            {
                itemConfig.AudioStimulus.Reset();
                _elements.AudioStimPlayer.gameObject.SetActive(true);
                _elements.AudioStimPlayer.Stop(false);
                _elements.AudioStimPlayer.PlayStream(itemConfig.AudioStimulus, false);
            }
            else if (itemConfig.ImageStimulus != null)
            {
                Debug.Log("Showing Image Stimulus");
                _elements.ImageStim.texture = itemConfig.ImageStimulus;
                _elements.ImageStim.gameObject.SetActive(true);
            }
            else
            {
                // An item with neither stimulus aborts presentation with this exception.
                throw new MissingReferenceException(string.Format("Both audio and image stimulus elements are null inside the {0} class attached to the {1} game object.", typeof(DirectionTaskStimulusViewElements), 
                    _elements.gameObject.name));
            }

            return false;
        }

        void OnStreakFinished()
        {
            PresentDone();
        }

        protected override bool DoDismiss() => false;
        
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            DirectionTaskFeedbackProperties feedbackProperties = properties.CastToConcreteType<DirectionTaskFeedbackProperties>();

            // Done fires 0.1 seconds later, independent of the response view's one-second feedback
            // delay.
            RunAfterDelay(0.1f, FeedbackDone);
            
            ShowResult(feedbackProperties.ObstacleResult.IsCorrect);
        }
        
        void ShowTimedOut()
        {
            Debug.Log(string.Format("[{0}] ShowTimedOut\n", nameof(DirectionTaskStimulusView)));
        }

        void ShowResult(bool isCorrect)
        {
            Debug.Log(string.Format("[{0}] ShowResult - correct: {1}\n", nameof(DirectionTaskStimulusView), isCorrect));
        }

        void FeedbackDone()
        {
                
            // The callback is cleared before it is invoked, so a second FeedbackDone call does
            // nothing.
            Action<ITaskTrialFeedback> done = _feedbackDone;
            _feedbackDone = null;
            done?.Invoke(this);
        }
    }
}
