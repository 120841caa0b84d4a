/*
 * Copies sprite and colour from the keyed JalvotiaStyledImage onto the assigned Image, optionally
 * logging each apply. Without an image, or with an unknown key, it changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class JalvotiaStyledImageObserver : JalvotiaStyleObserver
	{
		public Image image;

		protected override void ApplyStyle()
		{
			if (image == null)
			{
				return;
			}
			JalvotiaStyledImage imageStyle = _styleSet.GetImageStyle(styleKey);
			if (imageStyle == null)
			{
				return;
			}
			if (log)
			{
				Debug.Log("<b>[JalvotiaStyledImageObserver]</b> Applying style " + styleKey + " to " + image.name, this);
			}
			image.sprite = imageStyle.sprite;
			image.color = imageStyle.color;
		}
	}
}
