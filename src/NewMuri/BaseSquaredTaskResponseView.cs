/*
 * Runs a two-button response screen for a trial sequence, plus the correct or incorrect feedback
 * shown after it. DoPresent wires the buttons once and hides them. The sequence calls ShowElement
 * to reveal the buttons and OnSequenceResponseNeeded to hand over the handle, and a click answers
 * that handle with the button's index, 1 or 2, and its timing values. PresentTrialFeedback hides
 * the buttons, may show an emoji for the configured duration, and then calls the stored done
 * callback once. Subclasses supply the buttons, the feedback elements and the correctness test.
 */
using CoreSequence;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;

namespace NewMuri
{
	public class BaseSquaredTaskResponseView : GeneralTaskResponseView, ITaskTrialFeedback
	{
		/// <summary>
		/// Cleared at every present, so a click before a new handle arrives answers nothing.
		/// </summary>
		private ISequenceResponseHandle<int> responseHandle;

		/// <summary>
		/// Limits SetupButtons to one run per view instance, since DoPresent runs at every present.
		/// </summary>
		private bool buttonsSetup = false;

		private BaseSquaredTaskResponseViewConfig _config => Config as BaseSquaredTaskResponseViewConfig;

		/// <summary>
		/// The base returns null, so subclasses must override these: setup, listeners and
		/// ShowButtons all dereference them.
		/// </summary>
		protected virtual MuriButton button1 => null;
		protected virtual MuriButton button2 => null;

		protected virtual MuriFeedbackViewElements feedbackViewElements => null;

		protected override bool DoPresent()
		{
			if (!buttonsSetup)
			{
				SetupButtons();
				buttonsSetup = true;
			}

			OnPresentSetupTrial();

			responseHandle = null;
			ShowButtons(false);
			return false;
		}

		protected virtual void OnPresentSetupTrial() { }

		protected void SetupButtons()
		{
			button1.index = 1;
			button2.index = 2;


			button1.activeAlpha = _config.enabledButtonAlpha;
			button2.activeAlpha = _config.enabledButtonAlpha;

			button1.inactiveAlpha = _config.disabledButtonAlpha;
			button2.inactiveAlpha = _config.disabledButtonAlpha;

			if (_config.keyboardInputConfig.keyboardInputsEnabled)
			{
				// Only the first two parsed keys are used, so the list must hold at least two or
				// the indexing throws.
				var keys = GeneralResponseKeyboardUtils.ParseToKeyCodeList(_config.keyboardInputConfig.keyListString);
				button1.SetKeyInput(keys[0], _config.keyboardInputConfig.keyLabelsEnabled);
				button2.SetKeyInput(keys[1], _config.keyboardInputConfig.keyLabelsEnabled);
			}
			else
			{
				button1.SetKeyInput(KeyCode.None, false);
				button2.SetKeyInput(KeyCode.None, false);
			}
		}

		public override void ShowElement(string key, object content = null)
		{
			// The key and content are ignored, so showing any element reveals both buttons.
			ShowButtons(true);
		}

		public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
		{
			// The cast through object succeeds only for an int handle; any other T throws
			// InvalidCastException.
			this.responseHandle = (ISequenceResponseHandle<int>)(object)responseHandle;
		}

		public override void HideElement(string key)
		{
			ShowButtons(false);
		}

		protected override void AddListeners()
		{
			RemoveListeners();
			button1.clickEventWithRef.AddListener(OnButtonClicked);
			button2.clickEventWithRef.AddListener(OnButtonClicked);
		}

		protected override void RemoveListeners()
		{
			button1.clickEventWithRef.RemoveAllListeners();
			button2.clickEventWithRef.RemoveAllListeners();
		}

		private void ShowButtons(bool show)
		{
			button1.SetButtonActive(show);
			button2.SetButtonActive(show);
		}

		private void OnButtonClicked(GeneralResponseButton button)
		{
			// The null check drops clicks while no handle is pending, for example after DoPresent
			// has cleared it.
			responseHandle?.RespondWithResponseAndStartTime(button.index, button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
		}

		// ========================= ITaskTrialFeedback =========================
		private System.Action<ITaskTrialFeedback> _trialFeedbackDone;
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done)
		{
			_trialFeedbackDone = done;
			ShowButtons(false);
			var isCorrect = GetFeedbackIsCorrect(properties);

			// The 0.00001 threshold treats a zero or near-zero duration as no feedback, so the
			// done callback runs at once.
			if (_config.timingConfig.feedbackDuration > 0.00001f && _config.feedbackSettings.ShouldShowFeedback(isCorrect))
			{
				feedbackViewElements.ShowElement(isCorrect, _config.feedbackSettings.Emoji);
				RunAfterDelay(_config.timingConfig.feedbackDuration, FeedbackDone);
			}
			else
			{
				FeedbackDone();
			}
		}

		/// <summary>
		/// Defaults to false, so without an override every trial counts as incorrect for feedback.
		/// </summary>
		protected virtual bool GetFeedbackIsCorrect(ITaskTrialFeedbackProperties properties) => false;

		private void FeedbackDone()
		{
			feedbackViewElements.HideElements();

			// Clearing the field before invoking it makes the callback run once, even if
			// FeedbackDone is reached again.
			var feedback = _trialFeedbackDone;
			_trialFeedbackDone = null;
			feedback?.Invoke(this);
		}
	}
}
