using UnityEngine;

namespace JALVOTIA
{
	[CreateAssetMenu(fileName = "JalvotiaColorStyle", menuName = "Assessment Assets/JALVOTIA/Style/Color", order = 1)]
	public class JalvotiaColorStyle : ScriptableObject
	{
		/// <summary>
		/// Single colour; JalvotiaColorStyleObserver applies it to text and image alike.
		/// </summary>
		public Color color;
	}
}
