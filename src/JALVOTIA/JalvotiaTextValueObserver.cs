/*
 * Replaces the label's text with the keyed JalvotiaTextValue string. No label, or an unknown key,
 * changes nothing.
 */
using TMPro;
using UnityEngine;

namespace JALVOTIA
{
	public class JalvotiaTextValueObserver : JalvotiaStyleObserver
	{
		public TextMeshProUGUI text;

		protected override void ApplyStyle()
		{
			if (text == null)
			{
				return;
			}
			JalvotiaTextValue textValue = _styleSet.GetTextValue(styleKey);
			if (textValue == null)
			{
				return;
			}
			text.text = textValue.text;
		}
	}
}
