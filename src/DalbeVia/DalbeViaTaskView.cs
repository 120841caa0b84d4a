using System;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// The task's screen: shown while the task runs and hidden when it ends. Trial feedback is
	/// shown by the response view, so this one completes at once.
	/// </summary>
	public class DalbeViaTaskView : GeneralTaskView, ITaskTrialFeedback
	{
		private CoreTaskViewElements _elements => Elements as CoreTaskViewElements;

		protected override bool DoPresent()
		{
			if (_elements != null) _elements.gameObject.SetActive(true);
			return false;
		}

		protected override bool DoDismiss()
		{
			if (_elements != null) _elements.gameObject.SetActive(false);
			return false;
		}

		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			done?.Invoke(this);
		}
	}
}
