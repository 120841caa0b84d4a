using System.Collections.Generic;
using UnityEngine;

namespace EFMatComparison
{
	public class EFMatComparisonDataset
	{
		/// <summary>
		/// The number of pairs that CreateTrials made.
		/// </summary>
		public int Count { get { return Trials.Count; } }

		public List<EFMatComparisonDatasetItem> Trials { get; private set; }

		/// <summary>
		/// count random pairs of two different values, of the given kind: whole numbers from 1 to 9,
		/// or fractions a/b with 1 &lt;= a &lt; b &lt;= 9. Which side holds the larger is left to
		/// chance.
		/// </summary>
		public EFMatComparisonDataset CreateTrials(EFMatComparisonDatasetItem.StimType stimType, EFMatComparisonDatasetItem.NumberSetLabel label, int count)
		{
			Trials = new List<EFMatComparisonDatasetItem>();
			for (int i = 0; i < count; i++)
			{
				Trials.Add(new EFMatComparisonDatasetItem
				{
					numberPair = CreatePair(stimType),
					numberSetLabel = label
				});
			}
			return this;
		}

		private static EFMatComparisonNumberPair CreatePair(EFMatComparisonDatasetItem.StimType stimType)
		{
			EFMatComparisonNumberPair pair;
			do
			{
				switch (stimType)
				{
					case EFMatComparisonDatasetItem.StimType.Fractions:
						pair = new EFMatComparisonNumberPair(RandomFraction(), RandomFraction());
						break;
					default:
						pair = new EFMatComparisonNumberPair(Random.Range(1, 10).ToString(), Random.Range(1, 10).ToString());
						break;
				}
			}
			while (pair.Number1Value == pair.Number2Value);

			return pair;
		}

		private static string RandomFraction()
		{
			int denominator = Random.Range(2, 10);
			return Random.Range(1, denominator) + "/" + denominator;
		}
	}
}
