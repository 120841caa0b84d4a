/*
 * Builds the list of item indices a selector hands out: in order, shuffled or reversed, with
 * NumRepeats extra passes. Initialize must be called with the item count before enumerating,
 * because enumeration walks the list it builds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;

namespace Algorithm.IndexSelector
{
	public abstract class IndexSelectorBase : CommonPropertyGroup, IIndexSelector
	{
		[DisplayInputField("NumRepeats")]
		public int NumRepeats { get; set; }

		public IEnumerator<int> GetEnumerator() => GetIndices()
			.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		protected abstract List<int> GetIndices();

		public abstract void Initialize(int numItems);
	}

	[PropertyChoiceTitle("In Order", "")]
	public class InOrderIndexSelector : IndexSelectorBase
	{
		private List<int> orderedIndices;

		protected override List<int> GetIndices()
		{
			return orderedIndices;
		}

		public override void Initialize(int numItems)
		{
			// NumRepeats counts extra passes. numItems 3 with NumRepeats 1 gives 0,1,2,0,1,2, and
			// NumRepeats 0 gives a single pass.
			orderedIndices = new List<int>(numItems * (NumRepeats + 1));
			for (int i = 0; i < NumRepeats + 1; i++)
			{
				orderedIndices.AddRange(Enumerable.Range(0, numItems));
			}
		}
	}

	[PropertyChoiceTitle("Random Order", "")]
	public class RandomOrderIndexSelector : IndexSelectorBase
	{
		private List<int> indices;

		protected override List<int> GetIndices()
		{
			return indices;
		}

		public override void Initialize(int numItems)
		{
			indices = new List<int>(numItems * (NumRepeats + 1));
			for (int i = 0; i < NumRepeats + 1; i++)
			{
				// Each pass is shuffled separately, so every index appears once per pass before
				// any repeat.
				indices.AddRange(Enumerable.Range(0, numItems)
				                            .Shuffled());
			}
		}
	}

	[PropertyChoiceTitle("Reverse Order", "")]
	public class ReverseOrderIndexSelector : IndexSelectorBase
	{
		private List<int> reverseOrderedIndices;

		protected override List<int> GetIndices()
		{
			return reverseOrderedIndices;
		}

		public override void Initialize(int numItems)
		{
			reverseOrderedIndices = new List<int>(numItems * (NumRepeats + 1));
			for (int i = 0; i < NumRepeats + 1; i++)
			{
				// Example: numItems 3 with NumRepeats 1 gives 2,1,0,2,1,0.
				reverseOrderedIndices.AddRange(Enumerable.Range(0, numItems)
				                            .Reverse());
			}
		}
	}
}
