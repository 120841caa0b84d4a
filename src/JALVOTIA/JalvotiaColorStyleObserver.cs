/*
 * Writes the colour of the keyed JalvotiaColorStyle onto the label and the image, skipping
 * whichever is unassigned. An unknown key changes neither.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class JalvotiaColorStyleObserver : JalvotiaStyleObserver
	{
		public TMP_Text text;
		public Image image;

		protected override void ApplyStyle()
		{
			JalvotiaColorStyle colorStyle = _styleSet.GetColorStyle(styleKey);
			if (colorStyle == null)
			{
				return;
			}
			if (text != null)
			{
				text.color = colorStyle.color;
			}
			if (image != null)
			{
				image.color = colorStyle.color;
			}
		}
	}
}
