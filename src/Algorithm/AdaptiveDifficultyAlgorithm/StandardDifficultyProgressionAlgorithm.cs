/*
 * Runs a one-way staircase of levels. Each SubmitTrialResult first consults the time constraint
 * that Initialize started, then counts the trial into the current level. It then passes, fails or
 * keeps the level open, raising difficulty or ending the run. The counters and the constraint's
 * state can be saved and restored through JSON.
 */
using System;
using RALNOFEN.Parameters;
using LightJson;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
	using Algorithm.AlgorithmTimeConstraints;

	/// <summary>
	/// Steps up one level at a time from StartingDifficulty and never steps down. A level passes
	/// once MinimumCorrectToAdvance of its TrialsPerLevel trials are correct. Failing a level ends
	/// the run unless the level is below AlwaysAdvancedToDifficulty. The sibling of the Max Errors
	/// variant, which counts errors instead.
	/// </summary>
	[PropertyChoiceTitle("Standard Progression", "")]
	public class StandardDifficultyProgressionAlgorithm : AdaptiveDifficultyAlgorithmBase, ISerializableAdaptiveDifficultyAlgorithm
	{
		int difficulty;
		int numCorrectThisLevel;
		int numTrialsThisLevel;
		/// <summary>
		/// Difficulty only goes up in play, so each pass raises this to the highest passed level;
		/// before any pass it is StartingDifficulty - 1.
		/// </summary>
		int threshold;
		bool isDone;
		/// <summary>
		/// Set when the run reached an end (a failed level, or a pass beyond MaximumDifficulty)
		/// while CanEnd was false; the next submission with CanEnd true ends it.
		/// </summary>
		bool endAtMinimumTime;

		[DisplayInputField("StartingDifficulty")]
		public int StartingDifficulty { get; set; }
		[DisplayInputField("MaximumDifficulty")]
		public int MaximumDifficulty { get; set; }
		[DisplayInputField("TrialsPerLevel")]
		public int TrialsPerLevel { get; set; }
		[DisplayInputField("MinimumCorrectToAdvance")]
		public int MinimumCorrectToAdvance { get; set; }
		[DisplayInputField("AlwaysAdvancedToDifficulty")]
		public int AlwaysAdvancedToDifficulty { get; set; }
		[DisplayInputField("ShortCircuiting")]
		public bool ShortCircuiting { get; set; }

		[AppendSelection(new Type[]
		{
			typeof(AlgorithmNoTimeConstraint),
			typeof(AlgorithmMinTimeConstraint),
			typeof(AlgorithmMaxTimeConstraint),
			typeof(AlgorithmMinMaxTimeConstraint)
		})]
		public IAlgorithimTimeConstraints TimeConstraint { get; set; }

		public override int Difficulty => difficulty;
		public override int MinDifficulty => StartingDifficulty;
		public override int MaxDifficulty => MaximumDifficulty;
		public override double Threshold => threshold;
		public override bool IsDone => isDone;

		public override void Initialize()
		{
			difficulty = StartingDifficulty;
			numCorrectThisLevel = 0;
			numTrialsThisLevel = 0;
			threshold = StartingDifficulty - 1;
			isDone = false;
			endAtMinimumTime = false;

			// TimeConstraint must be assigned before Initialize runs.
			TimeConstraint.Initialize();
		}

		public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
		{
			if (isDone)
			{
				return false;
			}

			// Read before the trial is counted, so a trial submitted once the run must end is not
			// counted; the same value later decides whether an end reached by this trial may stop
			// the run.
			bool canEnd = TimeConstraint.CanEnd;
			if ((canEnd && endAtMinimumTime) || TimeConstraint.MustEnd)
			{
				isDone = true;
				return false;
			}

			numTrialsThisLevel++;
			numCorrectThisLevel += result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct ? 1 : 0;

			// Example: TrialsPerLevel 5, MinimumCorrectToAdvance 3. Without ShortCircuiting
			// nothing is judged before the fifth trial. With it the level is judged after every
			// trial, so three correct answers in the first three trials advance at once.
			bool levelComplete = numTrialsThisLevel >= TrialsPerLevel;
			if (!ShortCircuiting && !levelComplete)
			{
				return true;
			}

			bool advanceNormally = numCorrectThisLevel >= MinimumCorrectToAdvance;
			if (advanceNormally)
			{
				threshold = difficulty;
			}

			// Only a complete level below AlwaysAdvancedToDifficulty is carried past on this rule;
			// threshold is left unchanged.
			bool advanceAnyway = difficulty < AlwaysAdvancedToDifficulty && levelComplete;
			if (advanceNormally || advanceAnyway)
			{
				difficulty += 1;
				numCorrectThisLevel = 0;
				numTrialsThisLevel = 0;

				if (difficulty > MaximumDifficulty)
				{
					// While the time constraint cannot end yet, stay at the maximum until it can.
					if (!canEnd)
					{
						// The counters were just reset, so the maximum level is played again from
						// the start.
						difficulty = MaximumDifficulty;
						endAtMinimumTime = true;
						return true;
					}

					isDone = true;
					return false;
				}

				return true;
			}

			// A failing level plays out its remaining trials, since a pass may still be reached.
			if (!levelComplete)
			{
				return true;
			}

			// The level's counters are not reset here, so further trials keep adding to them and a
			// later pass can still advance.
			if (!canEnd)
			{
				endAtMinimumTime = true;
				return true;
			}

			isDone = true;
			return false;
		}

		public JsonValue SerializeState()
		{
			return new JsonObject
			{
				["type"] = nameof(StandardDifficultyProgressionAlgorithm),
				["version"] = 1,
				["difficulty"] = difficulty,
				["numCorrectThisLevel"] = numCorrectThisLevel,
				["numTrialsThisLevel"] = numTrialsThisLevel,
				["threshold"] = threshold,
				["isDone"] = isDone,
				["endAtMinimumTime"] = endAtMinimumTime,
				["timeConstraint"] = TimeConstraint.SerializeState()
			};
		}

		/// <summary>
		/// Missing or mistyped fields keep their values. With difficultyStateOnly only difficulty
		/// and the level counters are restored.
		/// </summary>
		public void DeserializeState(JsonValue json, bool difficultyStateOnly)
		{
			JsonObject jsonObject = json.AsJsonObject;
			if (jsonObject == null)
			{
				throw new Exception("Expected JsonObject");
			}

			if (jsonObject["type"] != nameof(StandardDifficultyProgressionAlgorithm))
			{
				throw new Exception("This json is not for " + nameof(StandardDifficultyProgressionAlgorithm));
			}

			if (jsonObject["version"] != 1)
			{
				throw new Exception(nameof(StandardDifficultyProgressionAlgorithm) + " unknown version: " + (string)json["version"]);
			}

			difficulty = json["difficulty"].IsInteger ? json["difficulty"].AsInteger : difficulty;
			numCorrectThisLevel = json["numCorrectThisLevel"].IsInteger ? json["numCorrectThisLevel"].AsInteger : numCorrectThisLevel;
			numTrialsThisLevel = json["numTrialsThisLevel"].IsInteger ? json["numTrialsThisLevel"].AsInteger : numTrialsThisLevel;

			if (!difficultyStateOnly)
			{
				threshold = json["threshold"].IsInteger ? json["threshold"].AsInteger : threshold;
				isDone = json["isDone"].IsBoolean ? json["isDone"].AsBoolean : isDone;
				endAtMinimumTime = json["endAtMinimumTime"].IsBoolean ? json["endAtMinimumTime"].AsBoolean : endAtMinimumTime;
				if (json["timeConstraint"].IsJsonObject)
				{
					TimeConstraint.DeserializeState(json["timeConstraint"]);
				}
			}
		}

		public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
		{
			// Takes effect at the next Initialize, which copies StartingDifficulty into difficulty
			// and threshold.
			StartingDifficulty = algorithmInput.startingDifficulty;
		}
	}
}
