/*
 * Runs a block-based staircase: trials are counted in blocks, a block with enough correct answers
 * raises the difficulty by one, and a failed block only adds to a failure count. Initialize must
 * run before any trial is submitted, because it copies the starting difficulty and starts the time
 * constraint. Each SubmitTrialResult call checks the time constraint and the termination rule and
 * reports whether testing should go on. The counter state, along with the nested rule and
 * constraint state, can be written to JSON and read back to resume a run.
 */
using System;
using Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules;
using Algorithm.AlgorithmTimeConstraints;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using RALNOFEN.Utility;
using LightJson;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
	[PropertyChoiceTitle("Block-based Accuracy", "")]
	public class BlockAccuracyAlgorithm : AdaptiveDifficultyAlgorithmBase, ISerializableAdaptiveDifficultyAlgorithm
	{
		private int   difficulty;
		private int   numCorrectThisBlock;
		private int   numTrialsThisBlock;
		private int   totalTrials;
		private int   totalFailedBlocks;
		/// <summary>
		/// Highest difficulty whose block was passed. It starts one below the starting difficulty,
		/// which means no block has been passed yet.
		/// </summary>
		private int   threshold;
		/// <summary>
		/// Set once the top difficulty is passed or the termination rule fires. The run then ends
		/// on the first trial the time constraint allows.
		/// </summary>
		private bool  endWhenAllowed;
		private bool  isDone;

		
		[DisplayInputField("StartingDifficulty")]
		public int StartingDifficulty { get; set; }

		[DisplayInputField("MaximumDifficulty")]
		public int MaximumDifficulty { get; set; }

		[DisplayInputField("TrialsPerBlock")]
		public int TrialsPerBlock { get; set; }

		[DisplayInputField("MinimumCorrectToAdvance")]
		public int MinimumCorrectToAdvance { get; set; }

		[DisplayInputField("ShortCircuiting")]
		public bool ShortCircuiting { get; set; }

		[AppendSelection(
			typeof(TrialCountTermination),
			typeof(FailedBlocksTermination),
			typeof(NoTermination))]
		public ITerminationRule TerminationRule { get; set; }

		[AppendSelection(
			typeof(AlgorithmNoTimeConstraint),
			typeof(AlgorithmMinTimeConstraint),
			typeof(AlgorithmMaxTimeConstraint),
			typeof(AlgorithmMinMaxTimeConstraint))]
		public IAlgorithimTimeConstraints TimeConstraint { get; set; }

		public int NumTrialsThisBlock  => numTrialsThisBlock;
		public int NumCorrectThisBlock => numCorrectThisBlock;
		public int TotalTrials         => totalTrials;
		public int TotalFailedBlocks   => totalFailedBlocks;

		public override int Difficulty       => difficulty;
		/// <summary>
		/// The starting level doubles as the lower bound, since trials only ever raise difficulty
		/// from it.
		/// </summary>
		public override int MinDifficulty    => StartingDifficulty;
		public override int MaxDifficulty    => MaximumDifficulty;
		public override double Threshold     => threshold;
		public override bool IsDone          => isDone;

		public override void Initialize()
		{
			difficulty = StartingDifficulty;
			numCorrectThisBlock = 0;
			totalTrials = 0;
			totalFailedBlocks = 0;
			threshold = StartingDifficulty - 1;
			endWhenAllowed = false;
			isDone = false;

			TimeConstraint.Initialize();
		}

		/// <summary>
		/// Returns true while testing should continue and false once the run is over. After that,
		/// every call returns false without counting anything.
		/// </summary>
		public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
		{
			if (isDone)
			{
				return false;
			}

			// CanEnd is read before counting, so the end decision further down uses the time state
			// as it stood when this trial was submitted.
			bool canEnd = TimeConstraint.CanEnd;
			// A pending end or a forced end stops the run before the result is recorded, so this
			// trial does not count.
			if ((canEnd && endWhenAllowed) || TimeConstraint.MustEnd)
			{
				isDone = true;
				return false;
			}

			if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Neutral)
			{
				return true;
			}

			if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct)
			{
				++numCorrectThisBlock;
			}

			++numTrialsThisBlock;
			++totalTrials;
			bool blockIsPassed = numCorrectThisBlock >= MinimumCorrectToAdvance;
			// A block closes when it is full or, with ShortCircuiting on, as soon as enough
			// answers are correct. Example: TrialsPerBlock 10, MinimumCorrectToAdvance 8,
			// short-circuiting on. Eight correct answers in a row close the block after trial 8,
			// and difficulty goes from 3 to 4 with threshold 3.
			if (numTrialsThisBlock >= TrialsPerBlock || (ShortCircuiting && blockIsPassed))
			{
				if (blockIsPassed)
				{
					threshold = difficulty;
					// At the top level the difficulty stays where it is, and the run is marked to
					// end instead.
					if (difficulty + 1 > MaximumDifficulty)
					{
						threshold = difficulty;
						endWhenAllowed = true;
					}
					else
					{
						++difficulty;
					}
				}
				else
				{
					++totalFailedBlocks;
				}

				// Both block counters reset whether the block passed or failed.
				numCorrectThisBlock = 0;
				numTrialsThisBlock = 0;
			}

			// The rule receives this instance, so it can read the public counters exposed above.
			if (TerminationRule.IsDone(this))
			{
				endWhenAllowed = true;
			}

			if (endWhenAllowed && canEnd) // end as soon as this trial is over to preserve balances
			{
				isDone = true;
				return false;
			}

			return true;
		}

		/// <summary>
		/// The type tag and version written here are the values DeserializeState checks, so
		/// changing either one stops saved state from loading.
		/// </summary>
		public LightJson.JsonValue SerializeState()
		{
			return new JsonObject
			{
				["type"]                = "SimpleStaircaseDifficultyAlgorithm",
				["version"]             = 1,
				["difficulty"]          = difficulty,
				["numCorrectThisBlock"] = numCorrectThisBlock,
				["numTrialsThisBlock"]  = numTrialsThisBlock,
				["totalTrials"]         = totalTrials,
				["totalFailedBlocks"]   = totalFailedBlocks,
				["threshold"]           = threshold,
				["isDone"]              = isDone,
				["endWhenAllowed"]      = endWhenAllowed,
				["terminationRule"]     = TerminationRule.SerializeState(),
				["timeConstraint"]      = TimeConstraint.SerializeState()
			};
		}

		/// <summary>
		/// Throws if the value is not an object or if the type or version differ. Any key that is
		/// missing or of the wrong kind leaves the current value unchanged.
		/// </summary>
		public void DeserializeState(LightJson.JsonValue json, bool difficultyStateOnly)
		{
			JsonObject obj = json.AsJsonObject;
			if (obj == null)
			{
				throw new System.Exception("Expected JsonObject");
			}

			if (obj["type"] != "SimpleStaircaseDifficultyAlgorithm")
			{
				throw new System.Exception("This json is not for SimpleStaircaseDifficultyAlgorithm");
			}

			if (obj["version"] != 1)
			{
				throw new System.Exception("SimpleStaircaseDifficultyAlgorithm unknown version: " + json["version"]);
			}

			difficulty          = obj.ContainsKey("difficulty")          && json["difficulty"].IsInteger          ? json["difficulty"].AsInteger    : difficulty;
			numCorrectThisBlock = obj.ContainsKey("numCorrectThisBlock") && json["numCorrectThisBlock"].IsInteger ? json["numCorrectThisBlock"].AsInteger : numCorrectThisBlock;
			numTrialsThisBlock  = obj.ContainsKey("numTrialsThisBlock")  && json["numTrialsThisBlock"].IsInteger  ? json["numTrialsThisBlock"].AsInteger  : numTrialsThisBlock;
			threshold           = obj.ContainsKey("threshold")           && json["threshold"].IsInteger           ? json["threshold"].AsInteger     : threshold;

			// When difficultyStateOnly is set, only difficulty, the block counters and threshold
			// are restored. Totals, end flags and the nested rule and constraint state keep their
			// current values.
			if (!difficultyStateOnly)
			{
				totalTrials       = obj.ContainsKey("totalTrials")       && json["totalTrials"].IsInteger       ? json["totalTrials"].AsInteger       : totalTrials;
				totalFailedBlocks = obj.ContainsKey("totalFailedBlocks") && json["totalFailedBlocks"].IsInteger ? json["totalFailedBlocks"].AsInteger : totalFailedBlocks;
				isDone            = obj.ContainsKey("isDone")            && json["isDone"].IsBoolean            ? json["isDone"].AsBoolean            : isDone;
				endWhenAllowed    = obj.ContainsKey("endWhenAllowed")    && json["endWhenAllowed"].IsBoolean    ? json["endWhenAllowed"].AsBoolean    : endWhenAllowed;
				if (obj.ContainsKey("terminationRule") && json["terminationRule"].IsJsonObject)
				{
					TerminationRule.DeserializeState(json["terminationRule"]);
				}

				if (obj.ContainsKey("timeConstraint") && json["timeConstraint"].IsJsonObject)
				{
					TimeConstraint.DeserializeState(json["timeConstraint"]);
				}
			}
		}

		/// <summary>
		/// Only the starting difficulty changes here. It reaches Difficulty on the next Initialize
		/// call, which copies it.
		/// </summary>
		public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
		{
			this.StartingDifficulty = algorithmInput.startingDifficulty;
		}
	}
}
