/*
 * Plain result record that the accumulator fills and the summary logger serializes.
 * VelveTorAccumulator writes its four integer counters.
 */
using UnityEngine;
using EFMat;
namespace NewVelveTor
{
	public class VelveTorAccumulatorOutput : EFMatAccumulatorOutput
	{
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		public int totalTrials;
		public double minValueLog;
		public double maxValueLog;
		public double valueRange;
		public double averageAbsoluteError;
		public double averageDifference;
		public double timeStarted;
		public double timeFinished;
	}
}
