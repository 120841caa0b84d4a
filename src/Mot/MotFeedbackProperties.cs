/*
 * Feedback data for a trial: timing settings, correctness, a timeout flag and progress.
 */
using TaskPattern;
using UnityEngine;

namespace Mot {
	public class MotFeedbackProperties : ITaskTrialFeedbackProperties {
		public MotTimingConfig timingConfig;
		public bool isCorrect;
		public bool isTimeout;

		public float progress;
	}
}
