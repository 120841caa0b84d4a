/*
 * Shared base for adaptive difficulty algorithms. Subclasses supply the difficulty state and the
 * trial handling, and the base adds a boolean shortcut for submitting trial results.
 */
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
	public abstract class AdaptiveDifficultyAlgorithmBase : CommonPropertyGroup, IAdaptiveDifficultyAlgorithm
	{
		public abstract int Difficulty { get; }

		public abstract int MinDifficulty { get; }
		public abstract int MaxDifficulty { get; }

		public abstract bool IsDone { get; }

		public abstract double Threshold { get; }

		public abstract void Initialize();

		public abstract bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result);

		/// <summary>
		/// Maps true to Correct and false to Incorrect, so callers of this overload can never
		/// submit a Neutral result.
		/// </summary>
		public bool SubmitTrialResult(bool correct)
		{
			return SubmitTrialResult(correct ? IAdaptiveDifficultyAlgorithm.TrialResult.Correct : IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect);
		}

		public abstract void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput);
	}
}
