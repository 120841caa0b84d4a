/*
 * Holds one generated trial: dot count, sorted target indices, focus index and target flag,
 * timing, speed and deviation algorithm.
 */
using System.Collections.Generic;
using Algorithm.RandomDeviationAlgorithm;

namespace Mot {
	public class MotDatasetItem {
		public int focusIndex;
		public int numberOfDots;
		public List<int> targets;
		public double cueingTime;
		public double trackingTime;
		public double moveSpeed;
		public bool isTarget;
		public IRandomDeviationAlgorithm RandomDeviationAlgorithm { get; set; }
	}
}
