/*
 * Carries the settings MotTasks copies from the task config into the data source. These cover
 * which datasets to build, the dot count, the cueing and tracking times, the dot speed and sizing,
 * the difficulty algorithm with its extra termination, and the per-block counts.
 */
using Algorithm;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.RandomDeviationAlgorithm;
using Algorithm.SequenceAlgorithm;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace Mot
{
	public class MotDataSourceConfig : ITaskDataSourceConfig
	{
		public bool enablePractice;
		public bool enableRemedial;
		public MotTaskConfig.TaskOnlyType taskOnlyType;

		public ISequenceAlgorithm TrialSequenceAlgorithm { get; set; }
		public IRandomDeviationAlgorithm RandomDeviationAlgorithm { get; set; }

		public int numberOfDots;
		public double cueingTime;
		public double trackingTime;
		public bool circleFitsScreenSize;
		public float dotVelocity;
		public MotSizingConfig sizingConfig;
		public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
		public IDifficultyAlgorithmAdditionalTermination difficultyAlgorithmAdditionalTermination;
		/// <summary>
		/// Together with nonTargetsPerBlock, this sets how many target and non-target probes an
		/// assessment block holds before both counts refill.
		/// </summary>
		public int targetsPerBlock;
		public int nonTargetsPerBlock;
	}
}
