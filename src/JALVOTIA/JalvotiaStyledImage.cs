/*
 * Sprite and tint, white by default, that JalvotiaStyledImageObserver copies onto an Image.
 */
using UnityEngine;

namespace JALVOTIA
{
	[CreateAssetMenu(fileName = "JalvotiaStyledImage", menuName = "Assessment Assets/JALVOTIA/Style/Image", order = 1)]
	public class JalvotiaStyledImage : ScriptableObject
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
