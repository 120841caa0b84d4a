/*
 * Per-trial feedback flags for overall, letter and number correctness and for timeout, plus the
 * timing config.
 */
using RALNOFEN.Evaluation.Dataset.NBack;
using TaskPattern;

namespace MNRead
{
	public class MNReadFeedbackProperties : ITaskTrialFeedbackProperties
	{
        public MNReadTimingConfig timingConfig;
        public bool isCorrect;
        public bool isLettersCorrect;
		public bool isNumbersCorrect;

		public bool isTimeout;


	}
}
