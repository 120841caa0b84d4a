using UnityEngine;

namespace EFMatComparison
{
	public class EFMatComparisonDataset
	{
		/// <summary>
		/// Only this class and its subclasses can assign Count, so here it stays 0.
		/// </summary>
		public int Count { get; protected set; }
	}
}
