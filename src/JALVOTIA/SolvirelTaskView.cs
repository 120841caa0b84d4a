/*
 * Task view that, on present, shows its container with the blank opaque view hidden, and on
 * dismiss hides the container. It reads both through Elements cast to SolvirelTaskViewElements.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using System;
using Cysharp.Threading.Tasks;
using JALVOTIA;
using UnityEngine.UI;

namespace JALVOTIA
{
    public class SolvirelTaskView : GeneralTaskView, TaskPattern.ITaskTrialFeedback
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        SolvirelTaskViewElements _elements => Elements as SolvirelTaskViewElements;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.blankOpaqueView.gameObject.SetActive(false);
            return false;
        }
        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        // This is not being used for this specific task.
        public void PresentTrialFeedback(
            ITaskTrialFeedbackProperties properties,
            Action<ITaskTrialFeedback> done
        )
        {
            // Calls back at once with this view, so whoever asked for feedback continues
            // immediately; a null callback is skipped.
            done?.Invoke(this);
        }
    }
}
