/*
 * Shows the two response options of a rule-switch trial and turns taps or sequence events into a
 * response index: 0 for A and 1 for B. PreparePresent copies the trial's config and element
 * references into a reused item presenter. DoPresent then places both options at the lower corners
 * of the game camera's viewport, presents them disabled, and drops any old response handle. The
 * buttons work only while the sequence shows the "resp" element, and each answer goes through the
 * handle passed to OnSequenceResponseNeeded.
 */
using System;
using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View for displaying the two possible responses.
    /// Inherits from EFMatCongruencyResponseView and implements ITaskTrialFeedback protocol.
    /// </summary>
    public class EFMatRuleSwitchResponseView : EFMatCongruencyResponseView, ITaskTrialFeedback
    {
        private EFMatRuleSwitchResponseViewElements _elements {
            get { return this.Elements as EFMatRuleSwitchResponseViewElements; }
        }

        private EFMatRuleSwitchResponseViewConfig _config {
            get { return this.Config as EFMatRuleSwitchResponseViewConfig; }
        }

        private EFMatRuleSwitchResponseItemPresenter        _subviewsPresenter;
        protected Action<ITaskTrialFeedback>                _feedbackDone;
        
        /// <summary>
        /// Set by OnSequenceResponseNeeded and reset to null on every DoPresent, so a handle from
        /// an earlier trial is not answered.
        /// </summary>
        private CoreSequence.ISequenceResponseHandle<int>   responseHandle = null;

        protected override void PreparePresent()
        {
            if (_subviewsPresenter == null)
            {
                // Created once and reused; its fields are overwritten on each present so it
                // reflects the current trial.
                _subviewsPresenter = new EFMatRuleSwitchResponseItemPresenter();
            }
            _subviewsPresenter.stimulusSet            = _config.stimulusSet;
            _subviewsPresenter.responseAConfig        = _config.responseAConfig;
            _subviewsPresenter.responseBConfig        = _config.responseBConfig;
            _subviewsPresenter.responseAElements      = _elements.responseA;
            _subviewsPresenter.responseBElements      = _elements.responseB;
            _subviewsPresenter.ruleSwitchTimingConfig = _config.timingConfig;
        }

        //Positions the two response viewport views
        protected void AnchorButtons()
        {
            // These rects are in world units, because GetScreenCoordinates reads world corners.
            Rect rA = GetScreenCoordinates(_elements.responseA.GetComponent<RectTransform>());
            Rect rB = GetScreenCoordinates(_elements.responseB.GetComponent<RectTransform>());
            
            //Half the size of each response, multiplied by the panel scale
            float xA = ((rA.max.x - rA.min.x) * 0.5f * _config.panelScale);
            // Example: a response 2 world units wide with panelScale 1.5 gives xA = 2 * 0.5 * 1.5
            // = 1.5; in letter/number mode this doubles to 3.
            float yA = ((rA.max.y - rA.min.y) * 0.5f * _config.panelScale);

            float xB = ((rB.max.x - rB.min.x) * 0.5f * _config.panelScale);
            float yB = ((rB.max.y - rB.min.y) * 0.5f * _config.panelScale);
            
            //If displaying letters/numbers instead of shapes, then resize the buttons and move them as needed
            if (_config.usingLetterNumber) {
                
                // Letter/number mode enlarges the buttons to 1000 by 500 and doubles the
                // horizontal half-widths, so the wider options sit further in from the screen
                // edges.
                _elements.responseA.button.GetComponent<RectTransform>().sizeDelta = new Vector2(1000f, 500f);
                _elements.responseB.button.GetComponent<RectTransform>().sizeDelta = new Vector2(1000f, 500f);
                xA = xA * 2f;
                xB = xB * 2f;
            }
            
            
            //Hard coding images and moving them down/left or down/right based on config values
            Vector2 aLowerLeft = new Vector2(_elements.cam.rect.xMin * Screen.width, _elements.cam.rect.yMin * Screen.height);
            // cam.rect is in normalized viewport units, so multiplying by the screen size gives
            // the pixel positions of the viewport's lower-left and lower-right corners.
            Vector2 bLowerRight = new Vector2(_elements.cam.rect.xMax * Screen.width, _elements.cam.rect.yMin * Screen.height);
            // Using the negated camera z as depth puts the corner on the z = 0 plane for a camera
            // on the negative z axis looking along +z. Option A is then moved right and up by its
            // half size, and B left and up, plus the configured offsets.
            Vector3 pivotA =
                _elements.cam.ScreenToWorldPoint(
                    new Vector3(aLowerLeft.x, aLowerLeft.y, _elements.cam.transform.position.z * -1f)) +
                new Vector3(xA + _config.offsetAX, yA + _config.offsetAY, 0f);
            Vector3 pivotB =
                _elements.cam.ScreenToWorldPoint(
                    new Vector3(bLowerRight.x, bLowerRight.y, _elements.cam.transform.position.z * -1f)) +
                new Vector3(-xB + _config.offsetBX, yB + _config.offsetBY, 0f);

            
            // The pivots are world-space positions.
            _elements.responseA.GetComponent<RectTransform>().position = pivotA;
            _elements.responseB.GetComponent<RectTransform>().position = pivotB;
        }

        // See https://forum.unity.com/threads/convert-rect-or-recttransform-from-ui-element-to-world-space.427566/
        protected Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);
            // Corner 0 is bottom-left and corner 2 is top-right, so width and height are their
            // differences.
            var result = new Rect(worldCorners[0].x, worldCorners[0].y, worldCorners[2].x - worldCorners[0].x, worldCorners[2].y - worldCorners[0].y);
            return result;
        }

        protected override bool DoPresent()
        {
            // Anchoring runs before base.DoPresent. The subviews are presented before
            // EnableButtons because ShowEnabledState uses subviews that Present creates.
            AnchorButtons();
            bool asyncComplete = base.DoPresent();
            _subviewsPresenter.Present();
            EnableButtons(false);
            responseHandle = null;
            return asyncComplete;
        }

        //Enables the response buttons when the response element is shown
        public override void ShowElement(string key, object content = null)
        {
            if (key == "resp")
            {
                EnableButtons(true);
            }
        }
        
        //Disables the response buttons when the response element is hidden
        public override void HideElement(string key)
        {
            if (key == "resp")
            {
                EnableButtons(false);
            }
        }

        public override void HandleSequenceEvent(CoreSequence.ISequenceEvent e)
        {
            
            string id = e.Id;
            // Sequence-driven submissions use the same indices as taps, 0 for A and 1 for B.
            if (id == "submitA")
            {
                responseHandle.Respond(0);
            }
            else if (id == "submitB")
            {
                responseHandle.Respond(1);
            }
        }
        
        public override void OnSequenceResponseNeeded<T>(string key, CoreSequence.ISequenceResponseHandle<T> responseHandle)
        {
            // The as-cast gives null when the sequence asks for a response type other than int.
            this.responseHandle = responseHandle as CoreSequence.ISequenceResponseHandle<int>;

        }

        protected override void AddListeners()
        {
        
            // Clearing first keeps repeated AddListeners calls from stacking duplicate handlers on
            // the buttons.
            RemoveListeners();
            _elements.responseA.button.onClick.AddListener(() => { TappedButton(0); });
            _elements.responseB.button.onClick.AddListener(() => { TappedButton(1); });
        }

        protected override void RemoveListeners()
        {
        
            _elements.responseA.button.onClick.RemoveAllListeners();
            _elements.responseB.button.onClick.RemoveAllListeners();
        }

        private void EnableButtons(bool enable)
        {
            _elements.responseA.button.enabled = enable;
            _elements.responseB.button.enabled = enable;
            _subviewsPresenter.ShowEnabledState(enable);


        }
        
        protected override void TappedButton(int index)
        {
            // Disabling the buttons before responding blocks further taps until the sequence shows
            // "resp" again.
            EnableButtons(false);
            responseHandle?.Respond(index);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // No visual feedback happens here: the callback fires at once with this view and is
            // then cleared.
            _feedbackDone = done;
            FeedbackDone();
        }

        private void FeedbackDone()
        {
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }
    }
}
