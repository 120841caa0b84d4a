/*
 * Per-trial stimulus settings that MotItemConfigurator fills. They combine fields copied from the
 * dataset item with field, dot and spacing sizes converted through MotSizer, plus default
 * System.Drawing colors.
 */
using System.Collections.Generic;
using System.Drawing;
using TaskPattern;
using Algorithm.RandomDeviationAlgorithm;

namespace Mot {
	public class MotItemConfig {
		public List<int> targets;
		public int numberOfDots;
		/// <summary>
		/// The cueing and tracking times here are the dataset values multiplied by 1000.
		/// </summary>
		public float cueingTime;
		public float trackingTime;
		public float moveSpeed;
		public int focusIndex;
		public bool isTarget;
		public float circularFieldDiameter;
		public float dotDiameter;
		public float dotVelocity;
		public float innerCircularFieldDiameter;
		public float dotsDistance;
		public IRandomDeviationAlgorithm RandomDeviationAlgorithm { get; set; }

		public Color targetColor = Color.Blue;
		public Color distractorColor = Color.Yellow;
	}
}
