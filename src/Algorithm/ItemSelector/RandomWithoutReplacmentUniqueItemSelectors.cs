/*
 * Supplies, for random selection without replacement, a list of how many copies of each unique
 * item to use. The options are one of each, the same amount of each, or counts parsed from text.
 * Each list is rebuilt whenever UniqueItemCounts is read, so a change to the settings shows up at
 * the next read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Algorithm.ItemSelector
{
	[PropertyChoiceTitle("One of each", "OneOfEach")]
	[IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
	public class RandomWithoutReplacementUniqueItemsByCount : CommonPropertyGroup, IRandomWithoutReplacementUniqueItems
	{
		[DisplayInputField("UniqueItemsCount")]
		public int UniqueItemsCount { get; set; }
		/// <summary>
		/// Example: UniqueItemsCount 4 gives 1,1,1,1.
		/// </summary>
		public List<int> UniqueItemCounts => Enumerable.Range(0, UniqueItemsCount)
			                                     .Select(_ => 1)
			                                     .ToList();
	}

	[PropertyChoiceTitle("Same amount of each", "SameAmountOfEach")]
	[IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
	[IntFieldDisplay("AmountOfEach", "Amount of Each", 1, 1)]
	public class RandomWithoutReplacementUniqueItemsByAmount : CommonPropertyGroup, IRandomWithoutReplacementUniqueItems
	{
		[DisplayInputField("UniqueItemsCount")]
		public int UniqueItemsCount { get; set; }

		[DisplayInputField("AmountOfEach")]
		public int AmountOfEach { get; set; }

		/// <summary>
		/// Example: UniqueItemsCount 3 with AmountOfEach 2 gives 2,2,2.
		/// </summary>
		public List<int> UniqueItemCounts => Enumerable.Range(0, UniqueItemsCount)
			                                     .Select(_ => AmountOfEach)
			                                     .ToList();
	}

	[PropertyChoiceTitle("Custom amount of each", "DifferentAmountOfEach")]
	[StringFieldDisplay("ItemCounts", "Custom Counts", "1,2,3,1,2,3,1,2,3")]
	public class RandomWithoutReplacementUniqueItemsByCustomAmount : CommonPropertyGroup, IRandomWithoutReplacementUniqueItems
	{
		[DisplayInputField("ItemCounts")]
		public string ItemCounts { get; set; }

		/// <summary>
		/// Parsing runs on every read, so malformed text throws from this getter.
		/// </summary>
		public List<int> UniqueItemCounts => ParseItemCounts(ItemCounts);

		private List<int> ParseItemCounts(string itemCounts)
		{
			if (string.IsNullOrWhiteSpace(itemCounts))
			{
				throw new ArgumentException("Item counts cannot be empty.");
			}

			// Split by commas, semicolons, spaces, or other commonly used separators
			char[] separators = { ',', ';', '|', ':', ' ', '\t', '\r', '\n' };

			// Empty pieces are dropped, so "1,,2" and "1, 2" both give 1,2.
			string[] parts = itemCounts.Split(separators, StringSplitOptions.RemoveEmptyEntries);

			List<int> itemCountsList = new ();

			int index = 0;
			foreach (string part in parts)
			{
				string trimmedPart = part.Trim();
				// Zero is accepted. A negative or non-numeric piece throws, and the message gives
				// its position among the split pieces.
				if (int.TryParse(trimmedPart, out int count) && count >= 0)
				{
					itemCountsList.Add(count);
				}
				else
				{
					throw new ArgumentException($"Item counts must be positive integers, got item count of \"{trimmedPart}\" for index {index}");
				}

				index++;
			}

			return itemCountsList;
		}
	}
}
