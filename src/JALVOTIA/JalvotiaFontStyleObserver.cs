using TMPro;
using UnityEngine;

namespace JALVOTIA
{
	public class JalvotiaFontStyleObserver : JalvotiaStyleObserver
	{
		public TextMeshProUGUI text;
		public bool ignoreColor;

		protected override void ApplyStyle()
		{
			if (text == null)
			{
				return;
			}
			JalvotiaStyleFontSet fontStyle = _styleSet.GetFontStyle(styleKey);
			if (fontStyle == null)
			{
				return;
			}
			text.font = fontStyle.font;
			text.fontSize = fontStyle.fontSize;
			text.lineSpacing = fontStyle.lineSpacing;
			text.characterSpacing = fontStyle.characterSpacing;
			// Set ignoreColor when something else, such as JalvotiaColorStyleObserver, owns this
			// label's colour; otherwise each apply overwrites it.
			if (!ignoreColor)
			{
				text.color = fontStyle.fontColor;
			}
			text.alignment = fontStyle.alignment;
			text.fontStyle = fontStyle.fontStyle;
		}
	}
}
