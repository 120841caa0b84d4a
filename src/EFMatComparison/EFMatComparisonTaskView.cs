/*
 * Task-level view that owns an optional progress bar. Presenting creates the bar when the config
 * asks for progress, each trial presents it with the stored progress, and feedback stores and
 * applies the new value. When progress is off and no bar was made, the null-conditional calls skip
 * every bar step.
 */
using TaskPattern;
using UnityEngine;
using System;

namespace EFMatComparison
{
	public class EFMatComparisonTaskView : GeneralTaskView, ITaskTrialFeedback, EFMat.ITrialLifecycleDelegate
	{
		private EFMatComparisonProgressBar _progressBar;
		private float _progress;

		private EFMatComparisonTaskViewElements _elements { get { return Elements as EFMatComparisonTaskViewElements; } }
		private EFMatComparisonTaskViewConfig _config { get { return Config as EFMatComparisonTaskViewConfig; } }

		public EFMatComparisonProgressBar ProgressBar { get { return _progressBar; } }

		protected override bool DoPresent()
		{
			Debug.Log($"[EFMatComparisonTaskView] DoPresent - includeProgess: {_config.includeProgess}\n");

			_elements.container.gameObject.SetActive(true);

			if (_config.includeProgess)
			{
				AddProgressbar();
			}

			return false;
		}

		protected override bool DoDismiss()
		{
			DismissProgressBar();
			_elements.container.gameObject.SetActive(false);

			return false;
		}

		protected void AddProgressbar()
		{
			Debug.Log($"[EFMatComparisonTaskView] AddProgressbar\n");

			_progress = 0;
			// The bar is created once and reused across presentations; its elements are rebound
			// each time.
			if (_progressBar == null)
			{
				_progressBar = new EFMatComparisonProgressBar();
			}
			_progressBar.SetElements(_elements.progressBarElements);
		}

		protected void DismissProgressBar()
		{
			_progressBar?.Dismiss(null);
		}

		public virtual void TrialWillRun(ITaskTrial trial)
		{
			Debug.Log($"[EFMatComparisonTaskView] TrialWillRun\n");

			_progressBar?.Present(null);
			_progressBar?.UpdateProgress(_progress);
		}

		public virtual void TrialDidRun(ITaskTrial trial)
		{
		}

		public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			var comparisonProperties = properties as EFMatComparisonFeedbackProperties;
			// Kept so the next TrialWillRun reapplies it after presenting the bar again.
			_progress = comparisonProperties.progress;

			Debug.Log($"[EFMatComparisonTaskView] PresentTrialFeedback - progress: {_progress}\n");

			_progressBar?.UpdateProgress(_progress);

			// done is called synchronously with this view.
			if (done != null)
			{
				done(this);
			}
		}
	}
}
