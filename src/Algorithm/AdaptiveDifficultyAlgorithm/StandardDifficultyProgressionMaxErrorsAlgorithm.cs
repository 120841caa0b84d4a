using System;
using UnityEngine;
using RALNOFEN.Parameters;
using LightJson;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
	using Algorithm.AlgorithmTimeConstraints;

    /// <summary>
    /// Steps up one level at a time from StartingDifficulty and never steps down. A level passes
    /// once enough of its trials are not marked Incorrect. Failing a level ends the run unless the
    /// level is below AlwaysAdvancedToDifficulty.
    /// </summary>
    [PropertyChoiceTitle("Standard Progression Max Errors", "")]
    public class StandardDifficultyProgressionMaxErrorsAlgorithm : AdaptiveDifficultyAlgorithmBase, ISerializableAdaptiveDifficultyAlgorithm
	{
		// Internal State. <---------------------
		// Current difficulty
		int difficulty;
		int numIncorrectThisLevel;
		int numTrialsThisLevel;
		int threshold;

		// State Stuff
		bool isDone;
		bool endAtMinimumTime;
		
		// Configs <-----------------------------< Displayed in GUI
		// Basic properties
		[DisplayInputField("StartingDifficulty")]
		public int StartingDifficulty { get; set; }
        [DisplayInputField("MaximumDifficulty")]
		public int MaximumDifficulty { get; set; }
        [DisplayInputField("TrialsPerLevel")]
		public int TrialsPerLevel { get; set; }
		[DisplayInputField("MaximumErrorsToAdvance")]
		public int MaximumErrorsToAdvance { get; set; }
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


		// IAdaptiveDifficultyAlgorithm. <------------------
		// Interface
		public override int Difficulty {
			get {
				return difficulty;
			}
		}
		/// <summary>
		/// Difficulty never drops below its start, so the start is the minimum.
		/// </summary>
		public override int MinDifficulty {
			get {
				return StartingDifficulty;
			}
		}
		public override int MaxDifficulty {
			get {
				return MaximumDifficulty;
			}
		}
		public override double Threshold {
			get {
				return threshold;
			}
		}
		public override bool IsDone {
			get {
				return isDone;
			}
		}


		public override void Initialize ()
		{
			difficulty = StartingDifficulty;
			numIncorrectThisLevel = 0;
			numTrialsThisLevel = 0;
			// One below the start means no level has passed yet.
			threshold = StartingDifficulty - 1;
			
			isDone = false;
			endAtMinimumTime = false;

            TimeConstraint.Initialize();
        }

		public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
		{
			if(isDone)
			{
				return false;
			}

            // If the algorithm needs to end because of time, end.
            bool canEnd = TimeConstraint.CanEnd;
			// Checked before this trial is counted, unlike the classic staircase, so the trial
			// that ends the run is not tallied.
			if ((canEnd && endAtMinimumTime) || TimeConstraint.MustEnd) {
				isDone = true;
				// Return false to stop algorithm
				return false;
			}

			numTrialsThisLevel++;
			numIncorrectThisLevel += result == IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect ? 1 : 0;

			// Without ShortCircuiting, a level is judged only after all TrialsPerLevel trials.
			if(!ShortCircuiting && numTrialsThisLevel < TrialsPerLevel)
			{
				return true;
			}

			// num_mistakes counts trials not marked Incorrect, Neutral included.
			int num_mistakes = numTrialsThisLevel - numIncorrectThisLevel;
			// With TrialsPerLevel 10 and MaximumErrorsToAdvance 2, 8 such trials pass the level.
			// With ShortCircuiting that can happen right after the eighth trial.
			int num_correct_to_advance = TrialsPerLevel - MaximumErrorsToAdvance;
			// Since it has to be a whole number, using greater than or equal will produce this behavior
			bool advance_normally = num_mistakes >= num_correct_to_advance;
			if(advance_normally)
			{
				// The threshold is the last level passed on merit; forced advances leave it
				// unchanged.
				threshold = difficulty;
			}
			// Below AlwaysAdvancedToDifficulty the level advances once all of its trials are done
			bool advance_anyway = difficulty < AlwaysAdvancedToDifficulty && !(numTrialsThisLevel < TrialsPerLevel);
			if(advance_normally || advance_anyway)
			{
				difficulty += 1;
				numIncorrectThisLevel = 0;
				numTrialsThisLevel = 0;

				// Passing MaximumDifficulty ends the run. While the time constraint cannot end
				// yet, difficulty is instead held at the maximum until it can.
				if (difficulty > MaximumDifficulty) { // If difficulty reaches the end of range, but isn't done
					// Let time constraint end doing its thing.
					// If algorithmNoTimeConstraint, increase difficulty as much as needed
					// if algorithmMinTime, continue algorithm until min time constraint met.

					if(!canEnd) {
						difficulty = MaximumDifficulty;
						endAtMinimumTime = true;
                        // Allow the algorithm to get to this point, and then terminate.
                        return true;
                    }
					
					// Algorithm is done, no time constraints successfully left it open.
					isDone = true;
					// Return false to stop algorithm
					return false;
				}
				return true;
			}
			else
			{
				// Under ShortCircuiting, a failing level plays out its remaining trials, since a
				// pass may still be reached.
				if(ShortCircuiting && numTrialsThisLevel < TrialsPerLevel)
				{
					return true;
				}

                // If the time constraint cannot end yet, keep going until it can
                if (!canEnd) {
					endAtMinimumTime = true;
					return true;
				}
				
				// Algorithm is done.
				isDone = true;
				// Return false to stop algorithm
				return false;
			}
			
		}

		// Serialization.
		public JsonValue SerializeState() {
			return new JsonObject {
				["type"] = nameof(StandardDifficultyProgressionMaxErrorsAlgorithm),
				["version"] = 1,

				["difficulty"] = difficulty,
				["numIncorrectThisLevel"] = numIncorrectThisLevel,
				["numTrialsThisLevel"] = numTrialsThisLevel,
				["threshold"] = threshold,

				["isDone"] = isDone,
				["endAtMinimumTime"] = endAtMinimumTime,

				["timeConstraint"] = TimeConstraint.SerializeState()
			};
		}

		public void DeserializeState(JsonValue json, bool difficultyStateOnly) {

			var jsonObject = json.AsJsonObject;
			if(jsonObject == null) {
				throw new Exception("Expected JsonObject");
			}

			if(jsonObject["type"] != nameof(StandardDifficultyProgressionMaxErrorsAlgorithm)) {
				throw new Exception("This json is not for " + nameof(StandardDifficultyProgressionMaxErrorsAlgorithm));
			}
			if(jsonObject["version"] != 1) {
				throw new Exception(nameof(StandardDifficultyProgressionMaxErrorsAlgorithm) + " unknown version: " + (string)json["version"]);
			}

			// Deserialize state
			difficulty = jsonObject.ContainsKey("difficulty") && json["difficulty"].IsInteger ? json["difficulty"].AsInteger : difficulty;
			numIncorrectThisLevel = jsonObject.ContainsKey("numIncorrectThisLevel") && json["numIncorrectThisLevel"].IsInteger ? json["numIncorrectThisLevel"].AsInteger : numIncorrectThisLevel;
			numTrialsThisLevel = jsonObject.ContainsKey("numTrialsThisLevel") && json["numTrialsThisLevel"].IsInteger ? json["numTrialsThisLevel"].AsInteger : numTrialsThisLevel;

			if(!difficultyStateOnly) {

				threshold = jsonObject.ContainsKey("threshold") && json["threshold"].IsInteger ? json["threshold"].AsInteger : threshold;

				isDone = jsonObject.ContainsKey("isDone") && json["isDone"].IsBoolean ? json["isDone"].AsBoolean : isDone;
				endAtMinimumTime = jsonObject.ContainsKey("endAtMinimumTime") && json["endAtMinimumTime"].IsBoolean ? json["endAtMinimumTime"].AsBoolean : endAtMinimumTime;

				if(jsonObject.ContainsKey("timeConstraint") && json["timeConstraint"].IsJsonObject) {
					TimeConstraint.DeserializeState(json["timeConstraint"]);
				}
			}
		}

		public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
		{
			// Takes effect at the next Initialize.
			StartingDifficulty = algorithmInput.startingDifficulty;
		}
	}
}
