using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Algorithm.IndexSelector
{
	/// <summary>
	/// Lists the order in which numItems indices are used; Initialize builds the list, and the
	/// enumeration walks it.
	/// </summary>
	[PropertyGroupTitle("Index Selector")]
	public interface IIndexSelector : IPropertyGroup, IEnumerable<int>
	{
		void Initialize(int numItems);

		/// <summary>A new selector of the same class and settings, with no list built yet.</summary>
		IIndexSelector Clone() => PropertyGroupExtensions.CloneGroup(this);
	}
}
