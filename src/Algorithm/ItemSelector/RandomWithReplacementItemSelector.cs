/*
 * Picks items at random, with replacement, from 0 to UniqueItemsCount minus 1. Only candidates
 * that every configured sequence constraint allows, given the recent picks, can be chosen.
 * Initialize must run first to reset the constraints and the history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Algorithm.RandomSequenceConstraint;
using RALNOFEN.Parameters;

namespace Algorithm.ItemSelector
{
	[PropertyChoiceTitle("Random With Replacement", "")]
	[IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
	public class RandomWithReplacementItemSelector : ItemSelectorBase
	{
		private readonly Random          random = new ();
		private          List<int>       recentItems;
		private          int             maxHistoryDepth;

		[DisplayInputField("UniqueItemsCount")]
		public int UniqueItemsCount { get; set; }

		[PropertyGroupList("Constraints", true)]
		[AppendAddition(typeof(MaxConsecutiveConstraint))]
		public List<IRandomSequenceConstraint> Constraints { get; set; }

		public override void Initialize()
		{
			foreach (IRandomSequenceConstraint constraint in Constraints)
			{
				constraint.Initialize();
			}

			recentItems = new List<int>();
			// The history keeps as many picks as the deepest constraint needs, and never fewer
			// than one.
			maxHistoryDepth = Constraints.Select(c => c.HistoryDepth)
			                             .Append(1) // just in case there are no constraints
			                             .Max();
		}

		public override int NaturalCount => UniqueItemsCount;

		public override int GetNextItem()
		{
			List<int> possibleCandidates = Enumerable.Range(0, UniqueItemsCount)
			                                          .Where(IsCandidateAllowed)
			                                          .ToList();

			if (possibleCandidates.Count == 0)
			{
				// This fallback pick is returned without being added to the history.
				return random.Next(UniqueItemsCount); // just pick at random if no candidates are found
			}

			int randomIndex = random.Next(possibleCandidates.Count);
			int selectedItem = possibleCandidates[randomIndex];

			// Removes the oldest pick so the history never grows beyond maxHistoryDepth.
			if (recentItems.Count >= maxHistoryDepth)
			{
				recentItems.RemoveAt(0);
			}

			recentItems.Add(selectedItem);

			return selectedItem;
		}

		private bool IsCandidateAllowed(int candidate)
		{
			// copy out the last items from the recent list
			List<int> relevantRecentItems = recentItems.TakeLast(maxHistoryDepth)
			                                            .ToList();

			// With no constraints, All returns true, so every item is a candidate.
			return Constraints.All(constraint => constraint.IsAllowed(candidate, relevantRecentItems));
		}
	}
}
