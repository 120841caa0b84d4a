/*
 * Presents the rule-switch stimulus through a reused item presenter and passes visibility and
 * feedback requests on to it. On the first PreparePresent the whole element is raised once by the
 * configured separation. Each PreparePresent then gives the presenter the current stimulus set,
 * elements and item config, and DoPresent shows them. Dismissal and feedback both cancel running
 * coroutines before hiding the stimulus or handing feedback to the presenter.
 */
using System;
using System.Linq;
using Coffee.UIExtensions;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using Reaction;
using TaskPattern;
using TMPro;
using UnityEngine;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View Class for the stimulus.
    /// Inherits from EFMatCongruencyStimulusView and implements the ITaskTrialFeedback protocol.
    /// </summary>
    public class EFMatRuleSwitchStimulusView : EFMatCongruencyStimulusView, ITaskTrialFeedback
    {
        private EFMatRuleSwitchStimulusViewElements _elements {
            get { return this.Elements as EFMatRuleSwitchStimulusViewElements; }
        }

        private EFMatRuleSwitchStimulusViewConfig _config {
            get { return this.Config as EFMatRuleSwitchStimulusViewConfig; }
        }

        private EFMatRuleSwitchStimulusItemPresenter    _subviewsPresenter;
        private Action<ITaskTrialFeedback>              _feedbackDone;

        private bool _separationStart = true;

        protected override void PreparePresent()
        {
            // The flag makes the shift happen only once; repeating it every trial would move the
            // stimulus further up each time.
            if (_separationStart)
            { 
                ChangeStimSeparation();
                _separationStart = false;
            }
            
            if (_subviewsPresenter == null) { _subviewsPresenter = new EFMatRuleSwitchStimulusItemPresenter(); }
            
            _subviewsPresenter.stimulusSet      = _config.stimulusSet;
            _subviewsPresenter.stimElements     = _elements.stimViewElements;
            _subviewsPresenter.stimulusConfig   = _config.stimConfig;
            

        }

        private void ChangeStimSeparation()
        {
            // Example: a stimSeparation of 40 moves the elements 40 units up in local space.
            Vector3 stimLayerChange = new Vector3(0f, (float)_config.stimSeparation, 0f);
            _elements.transform.localPosition += stimLayerChange;
            _separationStart = false;
        }
        

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _subviewsPresenter.Present();
            
            return false;
        }
        
        protected void DismissStims()
        {
            ShowSubviews(false);
        }
        
        protected override bool DoDismiss()
        {
            CancelCoroutines();
            DismissStims();
            return false;
        }

        private void ShowSubviews(bool show)
        {
            _subviewsPresenter.ShowSubviews(show);
        }


        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            CancelCoroutines();
            // The presenter receives no properties and calls FeedbackDone when it finishes.
            _subviewsPresenter.PresentTrialFeedback(null, FeedbackDone);
        }

        private void FeedbackDone()
        {
            // The field is cleared before the callback runs, so a PresentTrialFeedback started
            // from inside the callback keeps its new callback.
            Action<ITaskTrialFeedback> tDone = _feedbackDone;
            _feedbackDone = null;
            tDone?.Invoke(this);
        }


        public override void ShowElement(string key, object content = null)
        {
            // Only the "target" and "label" keys are handled: "target" toggles the stimulus
            // target, "label" toggles its label, and any other key is ignored.
            if (key == "target")
            {
                _subviewsPresenter.SetSubviewsTargetVisible(true);
            }
            else if (key == "label")
            {
                _subviewsPresenter.SetSubviewsLabelVisible(true);
            }
        }
        public override void HideElement(string key)
        {
            if (key == "target")
            {
                _subviewsPresenter.SetSubviewsTargetVisible(false);
            }
            else if (key == "label")
            {
                _subviewsPresenter.SetSubviewsLabelVisible(false);
            }
        }
    }
}
