/*
 * Holds one size that JalvotiaStyleSizeObserver writes into a RectTransform's sizeDelta.
 */
using UnityEngine;

namespace JALVOTIA
{
	[CreateAssetMenu(fileName = "JalvotiaStyleSize", menuName = "Assessment Assets/JALVOTIA/Style/Size", order = 1)]
	public class JalvotiaStyleSize : ScriptableObject
	{
		public Vector2 size;
	}
}
