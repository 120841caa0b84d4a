/*
 * Hands out items from UniqueItemsCount minus 1 down to 0, then starts again from the top; a count
 * of 3 gives 2,1,0,2,1,0. Initialize sets the starting position.
 */
using RALNOFEN.Parameters;

namespace Algorithm.ItemSelector
{
	[PropertyChoiceTitle("Reverse Order", "")]
	[IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
	public class ReverseOrderItemSelector : ItemSelectorBase
	{
		private int currentIndex;

		[DisplayInputField("UniqueItemsCount")]
		public int UniqueItemsCount { get; set; }

		public override void Initialize()
		{
			currentIndex = UniqueItemsCount - 1;
		}

		public override int NaturalCount => UniqueItemsCount;

		public override int GetNextItem()
		{
			if (currentIndex < 0)
			{
				currentIndex = UniqueItemsCount - 1;
			}

			return currentIndex--;
		}
	}
}
