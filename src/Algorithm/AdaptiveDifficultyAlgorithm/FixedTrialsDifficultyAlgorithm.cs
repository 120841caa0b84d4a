using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
	/// <summary>
	/// Runs a fixed list of difficulties, one a trial, in the order its behavior gives (as listed,
	/// or shuffled), whatever the answers. Trials is the comma-separated list.
	/// </summary>
	[PropertyChoiceTitle("Fixed Trials", "")]
	public class FixedTrialsDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase
	{
		List<int> sequence = new List<int>();
		int index;
		int threshold;

		[DisplayInputField("Trials")]
		public string Trials { get; set; }

		[AppendSelection(
			typeof(DefaultFixedDifficultyBehavior),
			typeof(ShuffledFixedSequenceDifficultyBehavior),
			typeof(WeightedShuffleFixedSequenceDifficultyBehavior))]
		public IFixedDifficultyAlgorithmBehavior Behavior { get; set; }

		public int TrialCount => sequence.Count;

		public override int Difficulty => index < sequence.Count ? sequence[index] : sequence.LastOrDefault();
		public override int MinDifficulty => sequence.Count > 0 ? sequence.Min() : 0;
		public override int MaxDifficulty => sequence.Count > 0 ? sequence.Max() : 0;
		/// <summary>The highest difficulty answered correctly; 0 until one is.</summary>
		public override double Threshold => threshold;
		public override bool IsDone => index >= sequence.Count;

		public override void Initialize()
		{
			// int.Parse throws on an entry that is not a whole number.
			List<int> trials = (Trials ?? "")
				.Split(new[] { ',', ' ', ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(int.Parse)
				.ToList();
			sequence = Behavior == null ? trials : Behavior.Transform(trials);
			index = 0;
			threshold = 0;
		}

		public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
		{
			if (IsDone)
			{
				return false;
			}

			if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct)
			{
				threshold = Math.Max(threshold, sequence[index]);
			}

			index++;
			return !IsDone;
		}

		public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
		{
			// The list is fixed; there is no starting level to set.
		}
	}
}
