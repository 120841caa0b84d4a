/*
 * Holds the container that the stimulus view activates on present.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonStimulusViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;
	}
}
