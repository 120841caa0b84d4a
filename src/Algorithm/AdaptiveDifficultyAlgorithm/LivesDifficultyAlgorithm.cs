using System;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
	/// <summary>
	/// Starts at MinimumDifficulty and moves up a level after MinimumCorrectToAdvance correct
	/// answers at it. NumConsecutiveIncorrectToLoseLife misses in a row cost a life and step down a
	/// level. The run ends when the lives are gone, or after MinCorrectAtMaxDifficultyToStop correct
	/// answers at MaximumDifficulty. Neutral trials count toward nothing.
	/// </summary>
	[PropertyChoiceTitle("Lives", "")]
	public class LivesDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase
	{
		int difficulty;
		int livesLeft;
		int correctThisLevel;
		int consecutiveIncorrect;
		int threshold;
		bool isDone;

		[DisplayInputField("NumLives")]
		public int NumLives { get; set; }
		[DisplayInputField("MinimumDifficulty")]
		public int MinimumDifficulty { get; set; }
		[DisplayInputField("MaximumDifficulty")]
		public int MaximumDifficulty { get; set; }
		[DisplayInputField("MinimumCorrectToAdvance")]
		public int MinimumCorrectToAdvance { get; set; }
		[DisplayInputField("NumConsecutiveIncorrectToLoseLife")]
		public int NumConsecutiveIncorrectToLoseLife { get; set; }
		[DisplayInputField("MinCorrectAtMaxDifficultyToStop")]
		public int MinCorrectAtMaxDifficultyToStop { get; set; }

		public override int Difficulty => difficulty;
		public override int MinDifficulty => MinimumDifficulty;
		public override int MaxDifficulty => MaximumDifficulty;
		/// <summary>The highest level passed; one below the minimum until a level is passed.</summary>
		public override double Threshold => threshold;
		public override bool IsDone => isDone;

		public override void Initialize()
		{
			difficulty = MinimumDifficulty;
			livesLeft = NumLives;
			correctThisLevel = 0;
			consecutiveIncorrect = 0;
			threshold = MinimumDifficulty - 1;
			isDone = false;
		}

		public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
		{
			if (isDone)
			{
				return false;
			}

			if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct)
			{
				consecutiveIncorrect = 0;
				correctThisLevel++;
				if (difficulty >= MaximumDifficulty)
				{
					if (correctThisLevel >= MinCorrectAtMaxDifficultyToStop)
					{
						threshold = difficulty;
						isDone = true;
						return false;
					}
				}
				else if (correctThisLevel >= MinimumCorrectToAdvance)
				{
					threshold = Math.Max(threshold, difficulty);
					difficulty++;
					correctThisLevel = 0;
				}
			}
			else if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect)
			{
				consecutiveIncorrect++;
				if (consecutiveIncorrect >= NumConsecutiveIncorrectToLoseLife)
				{
					consecutiveIncorrect = 0;
					correctThisLevel = 0;
					livesLeft--;
					if (livesLeft <= 0)
					{
						isDone = true;
						return false;
					}

					difficulty = Math.Max(MinimumDifficulty, difficulty - 1);
				}
			}

			return true;
		}

		public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
		{
			// The run always starts at MinimumDifficulty; there is no starting level to set.
		}
	}
}
