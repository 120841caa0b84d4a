/*
 * Stimulus view for MuriMulti trials. Presenting runs an async sequence that shows the container,
 * flashes a focus element, then fills the left, center and right slots from the item config before
 * reporting the present as done. Timestamps taken along the way are exposed through getters for
 * the trial logger. Feedback simply clears the slots and completes at once, and dismissing hides
 * the container.
 */
using System;
using RALNOFEN.Audio.Music;
using UnityEngine;
using RALNOFEN.Audio.Timekeeping;
using RALNOFEN.MonoUtility;
using RALNOFEN.Utility;
using TaskPattern;
using CoreTP;
using SIGVerse;
using Cysharp.Threading.Tasks;

namespace MuriMulti
{
	public class MuriMultiStimulusView : GeneralTaskView, ITaskTrialFeedback
	{
		private MuriMultiStimulusViewElements _elements { get { return (this.Elements as MuriMultiStimulusViewElements); } }
		private MuriMultiStimulusViewConfig _config { get { return (this.Config as MuriMultiStimulusViewConfig); } }

		private double stimPresentationTime;
		private double presentCue;
		private double presentProbe;
		private double presentBorder;

		private CoreTimer _delayTimer = null;
		private Action<ITaskTrialFeedback> _feedbackDone;


		// iTask construct - starting the present
		protected override bool DoPresent()
		{
			// Cue and probe share one stamp, taken when presentation starts and before the focus
			// delay.
			presentCue = Epoch.Time;
			presentProbe = Epoch.Time;
			// Started fire-and-forget; the sequence calls PresentDone itself once the stimuli are
			// up.
			PlayPresentationSequence().Forget();
			return true;
		}

		// iTask construct - on hide
		protected override bool DoDismiss()
		{
			_elements.container.gameObject.SetActive(false);
			return false;
		}

		// Choreography for the MuriMulti task
		private async UniTaskVoid PlayPresentationSequence()
		{
			_elements.container.gameObject.SetActive(true);
			await ShowFocus();
			ShowStims();
			PresentDone();
		}

		private async UniTask<bool> ShowFocus()
		{
			// Stamped before the focus element appears.
			presentBorder = Epoch.Time;

			// Each DelayTimer call cancels any delay still pending on the shared timer before a
			// new one starts.
			await DelayTimer().StartDelay(0f);
			_elements.foucs.gameObject.SetActive(true);

			// Focus stays visible for a delay of 2 on the shared timer, then hides.
			await DelayTimer().StartDelay(2f);
			_elements.foucs.gameObject.SetActive(false);
			return true;
		}

		private void ShowStims()
		{
			// stimConfigs must hold at least three entries, in left, center, right order, and
			// colorDictionary must contain each bottomLabelColor.
			stimPresentationTime = Epoch.Time;

			_elements.stimLeft.gameObject.SetActive(true);
			// The image is hidden when its config has no sprite, but the labels are set
			// regardless.
			_elements.stimLeft.image.gameObject.SetActive(_config.itemConfig.stimConfigs[0].sprite != null);
			_elements.stimLeft.image.sprite = _config.itemConfig.stimConfigs[0].sprite;
			_elements.stimLeft.label.text = _config.itemConfig.stimConfigs[0].label;
			_elements.stimLeft.topLabel.text = _config.itemConfig.stimConfigs[0].topLabel;
			_elements.stimLeft.bottomLabel.text = _config.itemConfig.stimConfigs[0].bottomLabel;
			_elements.stimLeft.bottomLabel.color = _config.itemConfig.colorDictionary[_config.itemConfig.stimConfigs[0].bottomLabelColor];

			_elements.stimCenter.gameObject.SetActive(true);
			_elements.stimCenter.image.gameObject.SetActive(_config.itemConfig.stimConfigs[1].sprite != null);
			_elements.stimCenter.image.sprite = _config.itemConfig.stimConfigs[1].sprite;
			_elements.stimCenter.label.text = _config.itemConfig.stimConfigs[1].label;
			_elements.stimCenter.topLabel.text = _config.itemConfig.stimConfigs[1].topLabel;
			_elements.stimCenter.bottomLabel.text = _config.itemConfig.stimConfigs[1].bottomLabel;
			_elements.stimCenter.bottomLabel.color = _config.itemConfig.colorDictionary[_config.itemConfig.stimConfigs[1].bottomLabelColor];

			
			_elements.stimRight.gameObject.SetActive(true);
			_elements.stimRight.image.gameObject.SetActive(_config.itemConfig.stimConfigs[2].sprite != null);
			_elements.stimRight.image.sprite = _config.itemConfig.stimConfigs[2].sprite;
			_elements.stimRight.label.text = _config.itemConfig.stimConfigs[2].label;
			_elements.stimRight.topLabel.text = _config.itemConfig.stimConfigs[2].topLabel;
			_elements.stimRight.bottomLabel.text = _config.itemConfig.stimConfigs[2].bottomLabel;
			_elements.stimRight.bottomLabel.color = _config.itemConfig.colorDictionary[_config.itemConfig.stimConfigs[2].bottomLabelColor];
		}

		private void ClearStims()
		{
			_elements.stimLeft.gameObject.SetActive(false);
			_elements.stimCenter.gameObject.SetActive(false);
			_elements.stimRight.gameObject.SetActive(false);
		}

		/// <summary>
		/// Reuses one CoreTimer and cancels any running delay first, so at most one delay from this
		/// view runs at a time.
		/// </summary>
		private CoreTimer DelayTimer()
		{
			_delayTimer?.Cancel();
			if (_delayTimer == null)
			{
				_delayTimer = new CoreTimer();
			}
			return _delayTimer;
		}

		private void CancelDelayTimer()
		{
			_delayTimer?.Cancel();
		}


		// iTask construct - finishing view. Feedback must be given, not recommended for
		// Most tasks, we won't need to override FinishBegin or call FeedbackDone.
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			_feedbackDone = done;

			// Removes the three stimulus slots; the container stays active until DoDismiss.
			ClearStims();

			FeedbackDone();
		}

		// MuriMultiTrialLogger

		public double GetPresentationTime()
		{
			return stimPresentationTime;
		}

		public double GetPresentCueTime()
		{
			return presentCue;
		}

		public double GetPresentProbeTime()
		{
			return presentProbe;
		}

		public double GetPresentBorderTime()
		{
			return presentBorder;
		}

		private void FeedbackDone()
		{
			// Because the field is cleared before invoking, a callback that starts new feedback
			// keeps its new handler, and a repeat call does nothing.
			var action = _feedbackDone;
			_feedbackDone = null;
			action?.Invoke(this);
		}

	}

	public class MuriMultiStimulusViewConfig : ITaskViewConfig
	{
		public MuriMultiTaskConfig taskConfig = null;
		public MuriMultiItemConfig itemConfig = null;
		public MuriMultiTimingConfig timingConfig = null;
	}
}
