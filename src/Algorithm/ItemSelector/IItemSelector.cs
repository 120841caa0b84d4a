using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;

namespace Algorithm.ItemSelector
{
	/// <summary>
	/// Picks which item (an index from 0) each trial uses. Initialize runs before the first
	/// GetNextItem; NaturalCount is the number of picks one full pass makes.
	/// </summary>
	[PropertyGroupTitle("Item Selector")]
	public interface IItemSelector : IPropertyGroup
	{
		void Initialize();
		int GetNextItem();
		int NaturalCount { get; }
	}

	public abstract class ItemSelectorBase : CommonPropertyGroup, IItemSelector
	{
		public abstract void Initialize();
		public abstract int GetNextItem();
		public abstract int NaturalCount { get; }
	}

	/// <summary>How many copies of each unique item a without-replacement selector draws from.</summary>
	[PropertyGroupTitle("Unique Items")]
	public interface IRandomWithoutReplacementUniqueItems : IPropertyGroup
	{
		List<int> UniqueItemCounts { get; }
	}

	/// <summary>Counts up from 0 to UniqueItemsCount - 1, then starts again at 0.</summary>
	[PropertyChoiceTitle("In Order", "")]
	[IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
	public class InOrderItemSelector : ItemSelectorBase
	{
		private int currentIndex;

		[DisplayInputField("UniqueItemsCount")]
		public int UniqueItemsCount { get; set; }

		public override void Initialize()
		{
			currentIndex = 0;
		}

		public override int NaturalCount => UniqueItemsCount;

		public override int GetNextItem()
		{
			if (currentIndex >= UniqueItemsCount)
			{
				currentIndex = 0;
			}

			return currentIndex++;
		}
	}

	/// <summary>
	/// Runs up to the last item and back down without repeating the ends; with 3 items the order
	/// is 0, 1, 2, 1, 0, 1, 2 ...
	/// </summary>
	[PropertyChoiceTitle("Ping Pong", "")]
	[IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
	public class PingPongItemSelector : ItemSelectorBase
	{
		private int currentIndex;
		private int direction;

		[DisplayInputField("UniqueItemsCount")]
		public int UniqueItemsCount { get; set; }

		public override void Initialize()
		{
			currentIndex = 0;
			direction = 1;
		}

		public override int NaturalCount => UniqueItemsCount;

		public override int GetNextItem()
		{
			int item = currentIndex;
			if (UniqueItemsCount > 1)
			{
				if (currentIndex + direction < 0 || currentIndex + direction >= UniqueItemsCount)
				{
					direction = -direction;
				}

				currentIndex += direction;
			}

			return item;
		}
	}

	/// <summary>
	/// Draws every copy of every item once, in random order, before any item repeats; the bag is
	/// refilled and shuffled again when it runs out.
	/// </summary>
	[PropertyChoiceTitle("Random Without Replacement", "")]
	public class RandomWithoutReplacementItemSelector : ItemSelectorBase
	{
		private readonly List<int> remainingItems = new List<int>();

		[AppendSelection(
			typeof(RandomWithoutReplacementUniqueItemsByCount),
			typeof(RandomWithoutReplacementUniqueItemsByAmount),
			typeof(RandomWithoutReplacementUniqueItemsByCustomAmount))]
		public IRandomWithoutReplacementUniqueItems UniqueItems { get; set; }

		public override int NaturalCount => UniqueItems.UniqueItemCounts.Sum();

		public override void Initialize()
		{
			remainingItems.Clear();
		}

		public override int GetNextItem()
		{
			if (remainingItems.Count == 0)
			{
				List<int> counts = UniqueItems.UniqueItemCounts;
				for (int item = 0; item < counts.Count; item++)
				{
					remainingItems.AddRange(Enumerable.Repeat(item, counts[item]));
				}

				if (remainingItems.Count == 0)
				{
					throw new InvalidOperationException("RandomWithoutReplacementItemSelector has no items to draw.");
				}

				remainingItems.Shuffle();
			}

			int next = remainingItems[remainingItems.Count - 1];
			remainingItems.RemoveAt(remainingItems.Count - 1);
			return next;
		}
	}
}
