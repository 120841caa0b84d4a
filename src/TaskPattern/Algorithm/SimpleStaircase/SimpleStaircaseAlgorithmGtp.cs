using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms.SimpleStaircase;

namespace TaskPattern.Algorithm.SimpleStaircase {
	/// <summary>
	/// The simple staircase as a GeneralTask's trial algorithm: Configure starts a run, each
	/// trial's TaskAlgorithmResult counts as correct when it was correct and did not time out, and
	/// the value is the current step. The staircase itself does not use the guess rate.
	/// </summary>
	[PropertyChoiceTitle("Simple Staircase")]
	public class SimpleStaircaseAlgorithmGtp : SimpleStaircaseAlgorithm, ITaskAlgorithm {

		public ITaskAlgorithm Configure(ITaskAlgorithmConfig config) {
			Initialize(0.5);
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
