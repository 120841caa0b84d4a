/*
 * Runs a staircase that moves an integer difficulty up after a run of correct results and down
 * after a run of incorrect ones. Step sizes are scaled by the chosen streak behavior and clamped
 * to the configured range. The difficulty before each change of direction, and before each clamped
 * step, is recorded; the mean of those values becomes Threshold. Each submitted result updates the
 * counters, then the time constraint and the termination rule decide whether to stop. Initialize
 * must run before the first submission, and SerializeState and DeserializeState save and restore
 * the running state.
 */
using System;
using UnityEngine;
using RALNOFEN.Parameters;
using RALNOFEN.Mathematics;
using LightJson;

// -----------------------------
// Classic Staircase
// Editable in BGC Framework
// Configuration GUI
//		Start
//		Min
//		Max
//		Step Up
//		Step Down
//


namespace Algorithm.AdaptiveDifficultyAlgorithm
{
	using Algorithm.AlgorithmTimeConstraints;

    [PropertyChoiceTitle("Classic Staircase", "")]
    public class SimpleStaircaseDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase, ISerializableAdaptiveDifficultyAlgorithm, IAlgorithmWithProgress
	{
		// Internal State. <---------------------
		// Restricted range
		int minimumDifficulty;
		/// <summary>
		/// With minimumDifficulty, the ordered copy of the configured bounds made by Initialize, so
		/// swapped Minimum and Maximum settings still give a valid clamp range.
		/// </summary>
		int maximumDifficulty;

		// Current difficulty
		int difficulty;

		// Streak
		int numHits;           // Number of hits since the last miss
		/// <summary>
		/// A Correct result zeroes numErrors and an Incorrect result zeroes numHits; an unclamped
		/// step zeroes both, and Neutral leaves both unchanged.
		/// </summary>
		int numErrors;         // Number of misses since the last hit

		/// <summary>
		/// Passed to StreakBehavior to scale the step; a step in the other direction resets it to
		/// zero.
		/// </summary>
		int progressionStreak; // Number of times progression streak has been triggered
		int regressionStreak;  // Number of times regression streak has been triggered

		/// <summary>
		/// Counts every submitted result, Neutral included, and is given to the termination rule.
		/// </summary>
		int totalTrials;       // Number of trials

		/// <summary>
		/// Holds the difficulty from before each reversal step; its Count feeds the termination
		/// rule and its Mean feeds Threshold.
		/// </summary>
		StatsAccumulator reversalStats;

		// Last step magnitude
		int lastStep;

		// State
		bool isDone;
		/// <summary>
		/// Set when the run should stop but the time constraint cannot end yet; later submissions
		/// end the run once CanEnd is true.
		/// </summary>
		bool endAtMinimumTime;

		// Configs <-----------------------------< Displayed in GUI
		// Basic properties
		[DisplayInputField("StartingDifficulty")]
		public int StartingDifficulty { get; set; }
		[DisplayInputFieldKey("StartingDifficulty")]
		public string StartingDifficultyKey { get; set; }
        [DisplayInputField("MinimumDifficulty")]
		public int MinimumDifficulty { get; set; }
		[DisplayInputFieldKey("MinimumDifficulty")]
		public string MinimumDifficultyKey { get; set; }
        [DisplayInputField("MaximumDifficulty")]
		public int MaximumDifficulty { get; set; }
		[DisplayInputFieldKey("MaximumDifficulty")]
		public string MaximumDifficultyKey { get; set; }

		// Difficulty step up/down mechanism
		[DisplayInputField("NumHitsToProgress")]
		public int NumHitsToProgress { get; set; }
		[DisplayInputField("NumErrorsToRegress")]
		public int NumErrorsToRegress { get; set; }

		/// <summary>
		/// Base magnitudes handed to StreakBehavior; the progression result is added to difficulty
		/// and the regression result is subtracted.
		/// </summary>
		[DisplayInputField("ProgressionStepSize")]
		public int ProgressionStepSize { get; set; }
		[DisplayInputField("RegressionStepSize")]
		public int RegressionStepSize { get; set; }

		[AppendSelection(new Type[] {
			typeof(SimpleStaircase.NoStreak),
			typeof(SimpleStaircase.LinearStreak),
			typeof(SimpleStaircase.ExponentialStreak),
			typeof(SimpleStaircase.CustomStreak)
		})]
		public SimpleStaircase.IStreakBehavior StreakBehavior { get; set; }

		// Terminating condition
		[AppendSelection(new Type[] {
			typeof(SimpleStaircase.ReversalCountTermination),
			typeof(SimpleStaircase.TrialCountTermination),
			typeof(SimpleStaircase.NoTermination)
		})]
		public SimpleStaircase.ITerminationRule TerminationRule { get; set;}

        [AppendSelection(new Type[]
         {
            typeof(AlgorithmNoTimeConstraint),
            typeof(AlgorithmMinTimeConstraint),
            typeof(AlgorithmMaxTimeConstraint),
            typeof(AlgorithmMinMaxTimeConstraint)
         })]
		public IAlgorithimTimeConstraints TimeConstraint { get; set; }


		/// <summary>
		/// Maps numHits - numErrors from [-NumErrorsToRegress, NumHitsToProgress] to 0..1. For
		/// example, with 2 and 3 as the limits and one hit, (1+2)/5 gives 0.6.
		/// </summary>
		public double Progress {
			get {
				return Mathf.InverseLerp(-NumErrorsToRegress, NumHitsToProgress, numHits - numErrors);
			}
		}

		// IAdaptiveDifficultyAlgorithm. <------------------
		// Interface
		public override int Difficulty {
			get {
				return difficulty;
			}
		}

		public override int MinDifficulty {
			get {
				return MinimumDifficulty;
			}
		}

		public override int MaxDifficulty {
			get {
				return MaximumDifficulty;
			}
		}

		/// <summary>
		/// Falls back to the current difficulty until the first reversal is recorded.
		/// </summary>
		public override double Threshold {
			get {
				if (reversalStats.Count > 0) {
					return reversalStats.Mean;
				} else {
					return difficulty;
				}
			}
		}

		public override bool IsDone {
			get {
				return isDone;
			}
		}


		/// <summary>
		/// Creates reversalStats and initializes the time constraint, so SubmitTrialResult and
		/// DeserializeState depend on it being called first.
		/// </summary>
		public override void Initialize ()
		{
			minimumDifficulty = Math.Min(MinimumDifficulty, MaximumDifficulty);
			maximumDifficulty = Math.Max(MinimumDifficulty, MaximumDifficulty);

			difficulty = Math.Clamp(StartingDifficulty, minimumDifficulty, maximumDifficulty); // Clamp start parameter within range of expected inputs

			numHits = 0;
			numErrors = 0;

			progressionStreak = 0;
			regressionStreak = 0;

			totalTrials = 0;

			reversalStats = new StatsAccumulator();

			lastStep = 0;

			isDone = false;
			endAtMinimumTime = false;

            TimeConstraint.Initialize();
		}

		/// <summary>
		/// Returns true while trials should continue and false once the run has ended, including on
		/// every call after isDone is set.
		/// </summary>
		public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
		{
			if(isDone)
			{
				return false;
			}
			totalTrials++;
			// Move difficulty
			int stepMagnitude = 0;
			if(result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct) {
				numErrors = 0;
				numHits++;
				if(numHits >= NumHitsToProgress) {
					// Progress.
					regressionStreak = 0; // Reset streak
					progressionStreak++; // Increment streak

					stepMagnitude = StreakBehavior.GetProgressionStepMagnitude(ProgressionStepSize, progressionStreak); // Apply streak behavior
				}
			} else if(result == IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect) {
				numHits = 0;
				numErrors++;
				if(numErrors >= NumErrorsToRegress) {
					// Regress.
					progressionStreak = 0; // Reset streak
					regressionStreak++; // Increment streak

					stepMagnitude = (-StreakBehavior.GetRegressionStepMagnitude(RegressionStepSize, regressionStreak)); // Apply streak behavior
				}
			}

			if(stepMagnitude != 0)
			{
				bool reversal = false;

				int previousDifficulty = difficulty;

				// A reversal is a step whose sign differs from the last recorded step; a lastStep
				// of zero never counts.
				if(lastStep != 0 && (stepMagnitude > 0) != (lastStep > 0)) {
					// Reversal
					reversal = true;
				}
				// lastStep stays zero until the first upward step. Downward steps from the start
				// are not recorded, so a later upward step is not a reversal. For example, -1 then
				// +1 leaves no reversal and sets lastStep to +1.
				if(lastStep != 0 || stepMagnitude > 0) {
					lastStep = stepMagnitude;
				}

				int proposedDifficulty = difficulty + stepMagnitude;
				int clampedDifficulty = Math.Clamp(proposedDifficulty, minimumDifficulty, maximumDifficulty);

				// On a clamped step the counters are not reset, so the next matching result steps
				// again. For example, at maximum 10 with step +2, the value is clamped to 10 and
				// 10 is appended as a reversal on each such hit.
				if(proposedDifficulty == clampedDifficulty)
				{
					difficulty = proposedDifficulty;
					
					numHits = 0;
					numErrors = 0;
				}
				else
				{
					difficulty = clampedDifficulty;
					reversal = true; // Mark reversal when constrained
				}
				if(reversal) {
					// Records the level before the step, not the level it moved to.
					reversalStats.Append(previousDifficulty);
				}
			}
            // If time constraint requirements are met
            bool canEndByTime = TimeConstraint.CanEnd;
			// If can end by and must delay by time, set isDone. Always set isDone if we must end right now.
            if ((canEndByTime && endAtMinimumTime) || TimeConstraint.MustEnd) {
				// Time checks run before the termination rule. MustEnd therefore stops the run
				// even if the rule is unmet, and a deferred end fires once CanEnd turns true.
				isDone = true;
				// Return false to stop algorithm
				return false;
			}
			// If termination rules are met
			if(TerminationRule.IsDone(totalTrials, reversalStats.Count)) {
				// Time constraint not met
				if(!canEndByTime) {
					// The rule is met but the minimum time is not, so trials continue and the end
					// is deferred to a later call.
					endAtMinimumTime = true;
					return true;
				}
				isDone = true;
				// Return false to stop algorithm
				return false;
			}

			return true;
		}
		// Serialization.
		public JsonValue SerializeState() {
			// The clamp range is not written, since Initialize rebuilds it from the configured
			// bounds.
			return new JsonObject {
				["type"] = nameof(SimpleStaircaseDifficultyAlgorithm),
				["version"] = 1,

				["difficulty"] = difficulty,
				["numHits"] = numHits,
				["numErrors"] = numErrors,
				["progressionStreak"] = progressionStreak,
				["regressionStreak"] = regressionStreak,
				["totalTrials"] = totalTrials,

				["reversalStats"] = reversalStats.Serialize(),

				["lastStep"] = lastStep,
				["isDone"] = isDone,
				["endAtMinimumTime"] = endAtMinimumTime,

				["terminationRule"] = TerminationRule.SerializeState(),
				["timeConstraint"] = TimeConstraint.SerializeState()
			};
		}
		/// <summary>
		/// Throws on a wrong type or version. Any field that is missing or has the wrong type keeps
		/// its current value. When difficultyStateOnly is true, only difficulty, hit and error
		/// counts, streaks and lastStep are restored.
		/// </summary>
		public void DeserializeState(JsonValue json, bool difficultyStateOnly) {

			var jsonObject = json.AsJsonObject;
			if(jsonObject == null) {
				throw new Exception("Expected JsonObject");
			}

			if(jsonObject["type"] != nameof(SimpleStaircaseDifficultyAlgorithm)) {
				throw new Exception("This json is not for " + nameof(SimpleStaircaseDifficultyAlgorithm));
			}
			if(jsonObject["version"] != 1) {
				throw new Exception(nameof(SimpleStaircaseDifficultyAlgorithm) + " unknown version: " + (string)json["version"]);
			}

			// Deserialize state
			difficulty = jsonObject.ContainsKey("difficulty") && json["difficulty"].IsInteger ? json["difficulty"].AsInteger : difficulty;
			numHits = jsonObject.ContainsKey("numHits") && json["numHits"].IsInteger ? json["numHits"].AsInteger : numHits;
			numErrors = jsonObject.ContainsKey("numErrors") && json["numErrors"].IsInteger ? json["numErrors"].AsInteger : numErrors;

			progressionStreak = jsonObject.ContainsKey("progressionStreak") && json["progressionStreak"].IsInteger ? json["progressionStreak"].AsInteger : progressionStreak;
			regressionStreak = jsonObject.ContainsKey("regressionStreak") && json["regressionStreak"].IsInteger ? json["regressionStreak"].AsInteger : regressionStreak;

			lastStep = jsonObject.ContainsKey("lastStep") && json["lastStep"].IsInteger ? json["lastStep"].AsInteger : lastStep;

			if(!difficultyStateOnly) {
				totalTrials = jsonObject.ContainsKey("totalTrials") && json["totalTrials"].IsInteger ? json["totalTrials"].AsInteger : totalTrials;

				if(jsonObject.ContainsKey("reversalStats") && json["reversalStats"].IsJsonObject) {
					reversalStats.Deserialize(json["reversalStats"]);
				}

				isDone = jsonObject.ContainsKey("isDone") && json["isDone"].IsBoolean ? json["isDone"].AsBoolean : isDone;
				endAtMinimumTime = jsonObject.ContainsKey("endAtMinimumTime") && json["endAtMinimumTime"].IsBoolean ? json["endAtMinimumTime"].AsBoolean : endAtMinimumTime;

				if(jsonObject.ContainsKey("terminationRule") && json["terminationRule"].IsJsonObject) {
					TerminationRule.DeserializeState(json["terminationRule"]);
				}

				if(jsonObject.ContainsKey("timeConstraint") && json["timeConstraint"].IsJsonObject)
				{
                    TimeConstraint.DeserializeState(json["timeConstraint"]);
                }
			}
		}

		/// <summary>
		/// The input is ignored; the starting level comes only from StartingDifficulty.
		/// </summary>
		public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
		{
			// None to apply
		}
	}
}
