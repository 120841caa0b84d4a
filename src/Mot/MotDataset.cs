/*
 * Produces Mot trials. Each trial picks a set of target dot indices and a focus dot, which is
 * either one of the targets or a non-target. CreateCustomTrials fills a fixed queue that raises
 * the target count from the algorithm's minimum and alternates target and non-target focus dots.
 * GenerateNextTrial takes the target count from the adaptive difficulty algorithm and draws target
 * or non-target focus dots from a block of counts. Callers chain the constructor with CreateTrials
 * or CreateCustomTrials and then CreateEvaluator.
 */
using RALNOFEN.Extensions;
using System.Collections.Generic;
using System.Linq;
using TaskCore;
using UnityEngine;

namespace Mot
{
	public class MotDataset : DifficultyAlgorithmControlledDataset<MotDatasetItem>
	{
		protected MotDataSourceConfig _config;
		public int Count { get; protected set; }
		public List<MotDatasetItem> Trials { get; protected set; }
		/// <summary>
		/// These are the target and non-target trials left in the current block; IsTargetTrial
		/// lowers them and refills both once both reach zero.
		/// </summary>
		int targetBlockCount;
		int nonTargetBlockCount;

		public MotDataset(MotDataSourceConfig config) : base(config.difficultyAlgorithm, config.difficultyAlgorithmAdditionalTermination)
		{
			_config = config;
		}

		public MotDataset CreateTrials() {
			targetBlockCount = _config.targetsPerBlock;
			nonTargetBlockCount = _config.nonTargetsPerBlock;
			return this;
		}

		double moveSpeed = 2;
		
		/// <summary>
		/// Example with 8 dots and difficulty 2..6: small = max(2, 4) = 4 and big = min(6, 4) = 4.
		/// The queue then holds trials with 2, 3 and 4 targets, whose focus dots are target,
		/// non-target and target, and Count is 3.
		/// </summary>
		public MotDataset CreateCustomTrials() {
			int minDifficulty = _config.difficultyAlgorithm.MinDifficulty;
			int small = Mathf.Max(minDifficulty, _config.numberOfDots / 2);
			int big = Mathf.Min(_config.difficultyAlgorithm.MaxDifficulty, small);

			_customTrials = new Queue<MotDatasetItem>();
			bool isTarget = true;

			// If big is below minDifficulty, the queue is empty and Count is 0.
			for (int i = minDifficulty; i <= big; i++)
			{
				_customTrials.Enqueue(CreateCustomItem(i, isTarget));
				isTarget = !isTarget;
			}

			Count = _customTrials.Count;
			return this;
		}

		MotDatasetItem CreateCustomItem(int numTargets, bool isTarget)
		{
			List<int> targets = AddTargets(numTargets);
			// A non-target focus dot is a random dot outside the targets, or -1 when every dot is
			// a target.
			int focus = isTarget ? targets[Random.Range(0, targets.Count)] : NonFocusIndex(_config.numberOfDots, targets);
			// isTarget is recomputed from the chosen index, so it is false for -1 even when a
			// target focus was requested.
			bool isNormTarget = focus >= 0 ? IsTarget(focus, targets) : false;
			return new MotDatasetItem()
			{
				focusIndex = focus,
				numberOfDots = _config.numberOfDots,
				targets = targets,
				cueingTime = _config.cueingTime,
				trackingTime = _config.trackingTime,
				moveSpeed = MotSizer.PixelsPerVisualAngle(_config.dotVelocity, _config.sizingConfig),
				isTarget = isNormTarget,
				RandomDeviationAlgorithm = _config.RandomDeviationAlgorithm
			};
		}

		/// <summary>
		/// Returns null once the algorithm reports it is done. The target count comes from
		/// Algorithm.Difficulty, not from difficultyLevel.
		/// </summary>
		protected override MotDatasetItem GenerateNextTrial(int difficultyLevel)
		{

			if (Algorithm.IsDone)
			{
				Debug.Log("Algorithm is done, no more trials to generate.");
				return null;
			}

			int numTargets = Algorithm.Difficulty;

			// Every generated trial replaces Evaluator with a new instance.
			CreateEvaluator();

			List<int> targets = AddTargets(numTargets);
			int focus = IsTargetTrial() ? targets[Random.Range(0, targets.Count)] : NonFocusIndex(_config.numberOfDots, targets);
			bool isNormTarget = focus >= 0 ? IsTarget(focus, targets) : false;
			return new MotDatasetItem()
			{
				focusIndex = focus,
				numberOfDots = _config.numberOfDots,
				targets = targets,
				cueingTime = _config.cueingTime,
				trackingTime = _config.trackingTime,
				moveSpeed = (moveSpeed = MotSizer.PixelsPerVisualAngle(_config.dotVelocity, _config.sizingConfig)),
				isTarget = isNormTarget,
				RandomDeviationAlgorithm = _config.RandomDeviationAlgorithm
			};
		}

		public MotTrialEvaluator Evaluator { get; private set; }

		public MotDataset CreateEvaluator()
		{
			Evaluator = new MotTrialEvaluator();
			return this;
		}

		/// <summary>
		/// Draws random dot indices and appends one only when the inner loop reaches the last
		/// element without finding a match, then sorts the list. Expects numOfTargets between 1 and
		/// numberOfDots, because the loop stops only when the count equals it exactly. Example with
		/// 8 dots and 3 targets: draws 5, 2, 5, 7 give [2, 5, 7].
		/// </summary>
		public List<int> AddTargets(int numOfTargets)
		{
			List<int> l = new List<int>();
			l.Add(UnityEngine.Random.Range(0, _config.numberOfDots));
			while (numOfTargets != l.Count)
			{
				int number = UnityEngine.Random.Range(0, _config.numberOfDots);
				for (int i = 0; i < l.Count; i++)
				{
					if (l[i] == number)
					{
						break;
					}
					else if (i == (l.Count - 1))
					{
						l.Add(number);
					}
				}
			}
			l.Sort();
			return (l);
		}

		public bool IsTarget(int focus, List<int> targetVals)
		{
			for (int i = 0; i < targetVals.Count; i++)
			{
				if (focus == targetVals[i])
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Splits sequenceSize into equal true and false halves, gives an odd remainder to either
		/// side at random, and then shuffles. For example, 5 gives three trues and two falses, or
		/// two and three.
		/// </summary>
		static List<bool> EvenTargetChance(int sequenceSize)
		{
			int targets = sequenceSize / 2;
			int nonTargets = sequenceSize / 2;

			if (sequenceSize % 2 == 1)
			{
				if (Random.Range(0, 2) == 1)
					targets++;
				else
					nonTargets++;
			}

			return Enumerable.Repeat(true, targets).Concat(Enumerable.Repeat(false, nonTargets)).Shuffled().ToList();
		}

		/// <summary>
		/// Collects the indices 0..size-1 that are not in the list and returns one at random, or -1
		/// when none remain.
		/// </summary>
		static int NonFocusIndex(int size, List<int> focusIndexes)
		{
			List<int> nonFocusIndexes = new List<int>();
			for (int i = 0; i < size; i++)
			{
				if (!focusIndexes.Contains(i))
				{
					nonFocusIndexes.Add(i);
				}
			}
			if (nonFocusIndexes.Count == 0)
			{
				return -1;
			}
			int RandomIndex = Random.Range(0, nonFocusIndexes.Count);
			return (nonFocusIndexes[RandomIndex]);
		}

		/// <summary>
		/// Draws without replacement from the block, so the chance of a target equals remaining
		/// targets divided by remaining total. Both counts refill from the config only after both
		/// reach zero.
		/// </summary>
		private bool IsTargetTrial()
		{

			if (targetBlockCount == 0 && nonTargetBlockCount == 0)
			{
				targetBlockCount = _config.targetsPerBlock;
				nonTargetBlockCount = _config.nonTargetsPerBlock;
			}

			int totalNum = targetBlockCount + nonTargetBlockCount;
			// The integer Random.Range excludes its upper bound. With 2 targets and 3 non-targets
			// left, values 0..4 make 2 of 5 draws targets.
			bool nextTarget = UnityEngine.Random.Range(0, totalNum) < targetBlockCount;
			
			if (nextTarget)
			{
				targetBlockCount--;
				return nextTarget;
			}

			nonTargetBlockCount--;
			return nextTarget;
		}

	}

}
