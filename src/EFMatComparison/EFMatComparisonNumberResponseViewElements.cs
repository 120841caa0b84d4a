using UnityEngine.UI;

namespace EFMatComparison
{
	/// <summary>
	/// The two number buttons: the left shows the pair's first number, the right its second.
	/// </summary>
	public class EFMatComparisonNumberResponseViewElements : EFMatComparisonResponseViewElements
	{
		public Button leftButton;
		public Button rightButton;
	}
}
