/*
 * Scene references for the task view: its container plus the element sets for the stimulus,
 * response and progress bar views.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatComparison
{
	public class EFMatComparisonTaskViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;
		public EFMatComparisonStimulusViewElements stimulusViewElements;
		public EFMatComparisonResponseViewElements responseViewElements;
		public EFMatComparisonProgressBarViewElements progressBarElements;
	}
}
