using System;
using EFMat;
using TaskPattern;
using UnityEngine.UI;

namespace EFMatComparison
{
	/// <summary>
	/// Shows the trial's pair on the two number buttons; a tap on the left one answers 0, on the
	/// right one 1. In practice it then shows whether the tap was right.
	/// </summary>
	public class EFMatComparisonNumberResponseView : EFMatComparisonResponseView, ITaskTrialFeedback
	{
		/// <summary>
		/// The task's configurator, which holds the trial being shown.
		/// </summary>
		public EFMatComparisonItemConfigurator itemConfigurator;
		public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

		private EFMatComparisonNumberResponseViewElements _buttons { get { return Elements as EFMatComparisonNumberResponseViewElements; } }

		protected override bool DoPresent()
		{
			var hasDelay = base.DoPresent();

			var pair = itemConfigurator.Trial().numberPair;
			_buttons.leftButton.GetComponentInChildren<Text>().text = pair.Number1;
			_buttons.rightButton.GetComponentInChildren<Text>().text = pair.Number2;

			return hasDelay;
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			_buttons.leftButton.onClick.AddListener(() => TappedButton(0));
			_buttons.rightButton.onClick.AddListener(() => TappedButton(1));
		}

		protected override void RemoveListeners()
		{
			base.RemoveListeners();
			_buttons.leftButton.onClick.RemoveAllListeners();
			_buttons.rightButton.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// Outside practice it is done at once; in practice the right or wrong mark (a time-out is
		/// wrong) stands for the feedback time.
		/// </summary>
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			var feedback = properties as EFMatComparisonFeedbackProperties;
			if (!feedback.isPractice)
			{
				done(this);
				return;
			}

			practiceFeedbackElements.container.gameObject.SetActive(true);
			practiceFeedbackElements.correct.gameObject.SetActive(feedback.isCorrect);
			practiceFeedbackElements.incorrect.gameObject.SetActive(!feedback.isCorrect);
			RunAfterDelay(feedback.timingConfig.feedbackTime, () =>
			{
				practiceFeedbackElements.correct.gameObject.SetActive(false);
				practiceFeedbackElements.incorrect.gameObject.SetActive(false);
				practiceFeedbackElements.container.gameObject.SetActive(false);
				done(this);
			});
		}
	}
}
