using TaskPattern;
using UnityEngine.UI;
using CoreTP;
using EFTask;
using EFMat;

namespace NewDmccAxCpt {
  /// <summary>
  /// A default task view implementation.
  /// <para>
  /// This view doesn't apply any default configuration. As such, the view
  /// must be properly configured during task construction so that it appears
  /// as expected during the trial.
  /// </para>
  /// </summary>
  public class DmccAxCptTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate {
		private new DmccAxCptTaskViewElements _elements {
			get { return Elements as DmccAxCptTaskViewElements; }
		}

		private new DmccAxCptTaskViewConfig _config {
			get { return Config as DmccAxCptTaskViewConfig; }
		}

		protected override bool DoPresent() {
			_elements.container.gameObject.SetActive(true);
			return false;
		}

		protected override bool DoDismiss() {
			_elements.container.gameObject.SetActive(false);
			return false;
		}

		/// <summary>
		/// ITrialLifecycleDelegate requires these callbacks. This view needs nothing before or
		/// after a trial.
		/// </summary>
		public void TrialWillRun(ITaskTrial trial) { }

		public void TrialDidRun(ITaskTrial trial) { }

		/// <summary>
		/// No feedback is drawn here. done is called at once so the trial is not held up.
		/// </summary>
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done) {
			if (done != null) { done(this); }
		}
	}
}
