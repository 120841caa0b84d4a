using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatComparison
{
	/// <summary>
	/// Scene references of the comparison task, handed on to its blocks.
	/// </summary>
	public class EFMatComparisonTaskControllerViewElements : MonoBehaviour, ITaskViewElements
	{
		public EFMatComparisonTaskViewElements taskViewElements;
		public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
	}
}
