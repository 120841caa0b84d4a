/*
 * The top-level view. On presentation it sets up the session timer debug text and an info HUD from
 * the termination rules. The task calls RefreshInfo each pretrial to update the HUD counts.
 * Feedback plays the animator only if it is active and enabled, then calls done after the delay.
 */
using System;
using PolyRulesGoNoGo.Shared;
using CoreSessionTimer;
using TaskPattern;
using UnityEngine;

namespace PolyRules
{
    public class PolyRulesTaskView
        : GeneralTaskView, ITaskTrialFeedback
    {
        private PolyRulesTaskViewElements _elements
            => Elements as PolyRulesTaskViewElements;
        private PolyRulesTaskViewConfig _config
            => Config as PolyRulesTaskViewConfig;
        
        
        protected override bool DoPresent()
        {
            _elements.SessionTimerDebugText.SetShow(_config.showSessionDebugInfo);
            _elements.SessionTimerDebugText.SetSessionTimerKey(_config.sessionTimerKey);
            
            _elements.InfoHud.Setup(_config.TerminationRules);
            
            return false;
        }

        public virtual void RefreshInfo(ITerminationRulesInfoSource infoSource)
        {
            _elements.InfoHud.Refresh(infoSource);
        }

        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            PolyRulesTaskFeedbackProperties concreteProperties = (PolyRulesTaskFeedbackProperties)properties;
            if (_elements.FeedbackAnimator.isActiveAndEnabled)
                _elements.FeedbackAnimator.ShowFeedback(concreteProperties.IsCorrect, concreteProperties.TimedOut, 1);

            // done runs after the delay even when the animator is inactive, so the trial flow
            // continues without animation.
            RunAfterDelay(1, () => done(this));
        }
    }
}
