using UnityEngine;

namespace JALVOTIA
{
	[CreateAssetMenu(fileName = "JalvotiaTextValue", menuName = "Assessment Assets/JALVOTIA/Style/Text", order = 1)]
	public class JalvotiaTextValue : ScriptableObject
	{
		/// <summary>
		/// Copied as-is into the label by JalvotiaTextValueObserver.
		/// </summary>
		public string text;
	}
}
