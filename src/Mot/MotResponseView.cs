/*
 * Two-button response view. Presenting shows the container and resets the selection. A tap records
 * an epoch timestamp and the button index (0 or 1), hides the button area and hands off to the
 * base tap handling. A timeout goes through the same path with index -1. Feedback only waits the
 * configured time, then invokes the stored callback once.
 */
using System;
using RALNOFEN.Async;
using RALNOFEN.Datastore;
using RALNOFEN.Utility;
using MotFeedback;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using static Algorithm.Probe.DataModel.ProbeStimulusResponseModel;
using Button = UnityEngine.UI.Button;

namespace Mot
{
    public class MotResponseView : GeneralTaskResponseView, IMotResponseValueSource, ITaskTrialFeedback
    {
        private MotResponseViewElements _elements => Elements as MotResponseViewElements;
        private MotResponseViewConfig _config => Config as MotResponseViewConfig;
        
        /// <summary>
        /// Epoch timestamp of the last tap or timeout, not a duration.
        /// </summary>
        protected double _responseTime;
        protected int _selectedFocus;
        protected Action<ITaskTrialFeedback> _feedbackDone;
        
        public int SelectedFocus() => _selectedFocus;
        
        public double ResponseTime => _responseTime;
        
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.xform.gameObject.SetActive(true);

            PositionButtons();
            
            // Both the base selection and the focus index are reset to -1, so the previous trial's
            // choice does not carry over.
            _selectedButtonNum = -1;
            _selectedFocus     = -1;  
            
            return false;
        }
        
        private void PresentFocusPrompt()
        {
            _elements.buttonA.gameObject.SetActive(true);
            _elements.buttonB.gameObject.SetActive(true);
            AddListeners();
        }
        
        protected override void AddListeners()
        {
            // Clearing first leaves exactly one handler per button, even when AddListeners runs
            // more than once.
            RemoveListeners();
            _elements.buttonA.onClick.AddListener(() => TappedButton(0));
            _elements.buttonB.onClick.AddListener(() => TappedButton(1));

            // RemoveListeners disabled the buttons, so they are enabled again after wiring.
            EnableButtons(true);
        }

        protected override void RemoveListeners()
        {
            _elements.buttonA.onClick.RemoveAllListeners();
            _elements.buttonB.onClick.RemoveAllListeners();

            // Disabling here means any path that drops the handlers also leaves the buttons
            // unclickable.
            EnableButtons(false);
        }

        protected void EnableButtons(bool enable)
        {
            _elements.buttonA.enabled = enable;
            _elements.buttonB.enabled = enable;
        }

        protected override void TappedButton(int index)
        {
            // The timestamp is taken at the tap; for a timeout it records when the timeout fired.
            _responseTime = Epoch.Time;   
            _selectedFocus = index;
            // Buttons are disabled before the base handler runs so a second tap cannot register.
            EnableButtons(false);
            // Only xform is hidden; the outer container stays active.
            HideContainer();
            base.TappedButton(index);
        }

        protected void HideContainer()
        {
            _elements.xform.gameObject.SetActive(false);
        }
        
        public void HandleTimeout()
        {
            // Index -1 reuses the tap path, which sets the selected focus to -1 to mark that no
            // choice was made.
            TappedButton(-1);
        }
        
        public void PositionButtons()
        {
        }
        
        public Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);
            // Corner 0 is bottom-left and corner 2 is top-right. For example, corners (10,20) and
            // (110,70) give a 100 by 50 rect at (10,20) in world units.
            var result = new Rect(worldCorners[0].x, worldCorners[0].y, worldCorners[2].x - worldCorners[0].x, worldCorners[2].y - worldCorners[0].y);
            return result;
        }

        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            // Any other property type skips the delay and completes at once.
            if (properties is not MotFeedbackProperties feedbackProperties)
            {
                FeedbackDone();
                return;
            }
            // The delay uses feedbackTime as stored, with no unit conversion.
            RunAfterDelay(_config.timingConfig.feedbackTime, FeedbackDone);
        }
        
        protected void FeedbackDone()
        {
            // The field is cleared before invoking, so a callback that starts new feedback keeps
            // its own newly stored callback.
            var buffer = _feedbackDone;
            _feedbackDone = null;
            buffer?.Invoke(this);
        }
    }
}
