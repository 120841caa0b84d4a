/*
 * Font, size, colour, spacing, alignment and font style that JalvotiaFontStyleObserver copies onto
 * a label, skipping fontColor when its ignoreColor is set.
 */
using UnityEngine;

namespace JALVOTIA
{
	[CreateAssetMenu(fileName = "JalvotiaStyleFontSet", menuName = "Assessment Assets/JALVOTIA/Style/Font Set", order = 1)]
	public class JalvotiaStyleFontSet : ScriptableObject
	{
		public TMPro.TMP_FontAsset font;
		public float fontSize;
		public Color fontColor;
		public float lineSpacing;
		public float characterSpacing;
		public TMPro.TextAlignmentOptions alignment;
		public TMPro.FontStyles fontStyle;
	}
}
