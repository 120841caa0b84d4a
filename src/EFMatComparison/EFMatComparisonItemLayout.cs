/*
 * Base layout hook that takes item transforms; this version leaves them unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EFMatComparison
{
	public class EFMatComparisonItemLayout
	{
		public virtual void LayoutItems(List<Transform> items)
		{

		}
	}
}
