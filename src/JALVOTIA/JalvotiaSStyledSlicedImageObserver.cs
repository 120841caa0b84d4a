/*
 * Looks up the keyed JalvotiaSStyledSlicedImage and writes its sprite, image type, centre fill and
 * pixel-per-unit multiplier onto the assigned Image. An unassigned image or an unknown key leaves
 * the image untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class JalvotiaSStyledSlicedImageObserver : JalvotiaStyleObserver
	{
		public Image image;

		protected override void ApplyStyle()
		{
			if (image == null)
			{
				return;
			}
			JalvotiaSStyledSlicedImage slicedImageStyle = _styleSet.GetSlicedImageStyle(styleKey);
			if (slicedImageStyle == null)
			{
				return;
			}
			image.sprite = slicedImageStyle.sprite;
			image.type = slicedImageStyle.type;
			image.fillCenter = slicedImageStyle.fillCenter;
			image.pixelsPerUnitMultiplier = slicedImageStyle.pixelsPerUnitMultiplier;
		}
	}
}
