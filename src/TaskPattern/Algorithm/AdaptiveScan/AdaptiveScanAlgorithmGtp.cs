using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms.AdaptiveScan;

namespace TaskPattern.Algorithm.AdaptiveScan {
	/// <summary>
	/// The adaptive scan algorithm as a GeneralTask's trial algorithm: Configure starts a run with
	/// the config's guess rate, each trial's TaskAlgorithmResult counts as correct when it was
	/// correct and did not time out, and the value is the current step.
	/// </summary>
	[PropertyChoiceTitle("Adaptive Scan")]
	public class AdaptiveScanAlgorithmGtp : AdaptiveScanAlgorithm, ITaskAlgorithm {

		public ITaskAlgorithm Configure(ITaskAlgorithmConfig config) {
			var scanConfig = config as AdaptiveScanAlgorithmGtpConfig;
			Initialize(scanConfig != null ? scanConfig.GuessRate : 0.5);
			return this;
		}

		/// <summary>
		/// Results of any other type are ignored, so the step stays.
		/// </summary>
		public void SetResult(ITaskAlgorithmResult result = null, bool increase = true) {
			var taskResult = result as TaskAlgorithmResult;
			if (taskResult == null) { return; }

			SubmitTrialResult(taskResult.IsCorrect && !taskResult.TimedOut);
		}

		public ITaskAlgorithmValue GetValue() {
			return new TaskAlgorithmValue(Step);
		}

		public ITaskAlgorithmValue GetPropertiesAsValue() {
			return null;
		}
	}
}
