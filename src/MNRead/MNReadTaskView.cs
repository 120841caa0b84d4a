/*
 * Top-level task view that shows and hides the container holding the stimulus and response areas.
 * ShowElement and HideElement toggle the whole container whatever key is passed. The trial
 * lifecycle hooks do nothing, and feedback completes at once. GetElements exposes the element
 * group to other code.
 */
using System;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using EFMat;
using EFMat.Interfaces;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {
        private MNReadNewTaskViewElements _elements => Elements as MNReadNewTaskViewElements;
        private MNReadTaskViewConfig _config => Config as MNReadTaskViewConfig;

        public MNReadNewTaskViewElements GetElements { get => _elements; }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            return false;
        }

        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);

            return false;
        }

        public void TrialWillRun(ITaskTrial trial)
        {
        }

        public void TrialDidRun(ITaskTrial trial)
        {
        }

        /// <summary>
        /// The key and content are ignored; every key shows the same container.
        /// </summary>
        public override void ShowElement(string key, object content = null)
        {
            _elements.container.gameObject.SetActive(true);
        }

        public override void HideElement(string key)
        {
            _elements.container.gameObject.SetActive(false);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // No feedback is shown; done is invoked immediately when present.
            done?.Invoke(this);
        }
    }

	public class MNReadTaskViewConfig : ITaskViewConfig
	{
		/// <summary>
		/// Defaults to false.
		/// </summary>
		public bool includeProgess = false;
	}
}
