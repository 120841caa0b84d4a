/*
 * Holds the sprite, image type, centre fill flag and pixel-per-unit multiplier that
 * JalvotiaSStyledSlicedImageObserver copies onto an Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	[CreateAssetMenu(fileName = "JalvotiaSStyledSlicedImage", menuName = "Assessment Assets/JALVOTIA/Style/Sliced Image", order = 1)]
	public class JalvotiaSStyledSlicedImage : ScriptableObject
	{
		public Sprite sprite;
		public Image.Type type = Image.Type.Sliced;
		public bool fillCenter = true;
		public float pixelsPerUnitMultiplier = 1f;
	}
}
