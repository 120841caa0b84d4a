/*
 * Response view elements with no members beyond the general base.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonResponseViewElements : GeneralTaskResponseViewElements
	{
	}
}
