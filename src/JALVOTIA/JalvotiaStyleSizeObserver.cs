/*
 * Writes the keyed size into this object's RectTransform sizeDelta. An unknown key leaves the size
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class JalvotiaStyleSizeObserver : JalvotiaStyleObserver
	{
		protected override void ApplyStyle()
		{
			JalvotiaStyleSize sizeStyle = _styleSet.GetSizeStyle(styleKey);
			if (sizeStyle == null)
			{
				return;
			}
			((RectTransform) transform).sizeDelta = sizeStyle.size;
		}
	}
}
