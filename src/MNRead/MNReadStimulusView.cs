/*
 * Presents the stimulus of a reading trial. It stamps the epoch time it was shown, reveals the
 * container, sets the first text from the item config and attaches the stimulus set to the
 * elements. MNReadResponseView later reads the sentences from there. Dismissing stops the
 * coroutines running on the elements, and trial feedback finishes immediately.
 */
using System;
using TaskPattern;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;
using RALNOFEN.Utility;

namespace MNRead
{
	public class MNReadStimulusView : GeneralTaskView, ITaskTrialFeedback
    {
        private double _stimPresentTime;

        protected MNReadNewStimulusViewElements _elements => Elements as MNReadNewStimulusViewElements;
        private MNReadStimulusViewConfig _config => Config as MNReadStimulusViewConfig;

		public double StimPresentTime
		{
			get => _stimPresentTime;
		}

		protected override bool DoPresent()
		{
            // The time is taken before anything is shown, so StimPresentTime marks the start of
            // the presentation.
            _stimPresentTime = Epoch.Time;

            _elements.container.gameObject.SetActive(true);
            _elements.stimText.text = _config.itemConfig.stimText;
            // The response view finds this set through stimElements.stimulus when it steps to the
            // next sentence, so it must be assigned on every presentation.
            _elements.stimulus = _config.stimulusSet;

			return false;
		}

		protected override bool DoDismiss()
		{
            _elements.StopAllCoroutines();
			return false;
		}

        private Action<ITaskTrialFeedback> _feedbackDone;

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            FeedbackDone();
        }
        private void FeedbackDone()
        {
            // The callback is copied and cleared before it is invoked, so it runs at most once.
            var closure = _feedbackDone;
            _feedbackDone = null;
            closure?.Invoke(this);
        }

    }

    public class MNReadStimulusViewConfig : ITaskViewConfig
    {
        public MNReadItemConfig itemConfig;
        public MNReadTimingConfig timingConfig;
        public MNReadStimulusSet stimulusSet;
    }	
     
}
