#region enable/disable

#define DEBUG_TaskEase
#define DEBUG_Log

#if !UNITY_EDITOR
#undef DEBUG_TaskEase
#undef DEBUG_Log
#endif

#endregion enable/disable

//! INFO: This is not in the general task namespace as you will need to modify this to fit your own needs
using System;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using Debug = RALNOFEN.Debugging.Debug;


namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoStimulusView: GeneralTaskView,ITaskTrialFeedback
	{
		private LanneVoStimulusViewElements _elements
		{
			get { return Elements as LanneVoStimulusViewElements; }
		}

		private LanneVoStimulusViewConfig _config
		{
			get { return Config as LanneVoStimulusViewConfig; }
		}
		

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
			
			_elements.stimA.container.gameObject.SetActive(true);
			_elements.stimA.arrow.sprite = _config.itemConfig.stimLeft;
			_elements.stimB.container.gameObject.SetActive(true);
			_elements.stimB.arrow.sprite = _config.itemConfig.stimRight;
		}

		private void HideStims()
		{
			_elements.stimA.container.gameObject.SetActive(false);
			_elements.stimB.container.gameObject.SetActive(false);
		}
		

		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			LanneVoFeedbackProperties feedback = properties as LanneVoFeedbackProperties;

			if (feedback.isTimeout)
			{
				DoTimeoutFeedback(feedback,done);
				return;
			}

			DoNormalFeedback(feedback, done);

		}

		private void DoNormalFeedback(LanneVoFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done)
		{
			if (done != null)
			{
				done(this);
			}
		}
		
		private Action<ITaskTrialFeedback> _timeoutFeedbackDone;
		private void DoTimeoutFeedback(LanneVoFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done)
		{
			
			_timeoutFeedbackDone = done;

			DoTimeoutFeedbackDone();
			
		}

		private void DoTimeoutFeedbackDone()
		{
			var done = _timeoutFeedbackDone;
			_timeoutFeedbackDone = null;
			
			if (done == null) return;
			done(this);
		}
	}
}
