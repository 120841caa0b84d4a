/*
 * Shows and hides the single stimulus. On present it sets the stimulus text and colour from the
 * per-trial item config, and on dismiss it hides it. As trial feedback it branches on the timeout
 * flag, and both branches finish at once by calling the done callback with this view.
 */
using System;
using UnityEngine;
using TaskPattern;
using JALVOTIA.Core;
using LeanTween = dentedpixel.LeanTween;
using LTDescr = dentedpixel.LTDescr;

namespace VelveTor
{
    public class VelveTorStimulusView : GeneralTaskView, ITaskTrialFeedback
    {
        private VelveTorStimulusViewElements _elements => Elements as VelveTorStimulusViewElements;
        private VelveTorStimulusViewConfig _config => Config as VelveTorStimulusViewConfig;
        private Action<ITaskTrialFeedback> _timeoutFeedbackDone;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            ShowStims();
            return false;
        }

        protected override bool DoDismiss()
        {
            HideStims();
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        private void ShowStims()
        {
            // The container is activated before the label is set, and the colour comes from the
            // same item config as the text.
            _elements.stimA.container.gameObject.SetActive(true);
            _elements.stimA.label.text = _config.itemConfig.stimLabel;
            _elements.stimA.label.color = _config.itemConfig.stimColor;
        }

        private void HideStims()
        {
            _elements.stimA.container.gameObject.SetActive(false);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // Properties must be VelveTorFeedbackProperties; both branches call done right away.
            VelveTorFeedbackProperties feedbackProperties = properties as VelveTorFeedbackProperties;
            if (feedbackProperties.isTimeout)
            {
                DoTimeoutFeedback(feedbackProperties, done);
                return;
            }
            DoNormalFeedback(feedbackProperties, done);
        }

        private void DoNormalFeedback(VelveTorFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done)
        {
            // Normal feedback stores no callback and calls it directly.
            done?.Invoke(this);
        }

        private void DoTimeoutFeedback(VelveTorFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done)
        {
            _timeoutFeedbackDone = done;
            DoTimeoutFeedbackDone();
        }

        private void DoTimeoutFeedbackDone()
        {
            // The stored callback is cleared before it is called. If the callback starts another
            // timeout feedback, that new callback is not wiped afterwards.
            Action<ITaskTrialFeedback> theTimeoutFeedbackDone = _timeoutFeedbackDone;
            _timeoutFeedbackDone = null;
            theTimeoutFeedbackDone?.Invoke(this);
        }
    }
}
