/*
 * Uses the proportional font when the config asks for it and the monospaced font for any other
 * FontType, and sets it on every element's text.
 */
using RALNOFEN.Unity.Layout;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class SquaredStroopCompressedLayout : SquaredCompressedLayout
	{
		public TMP_FontAsset proportionalFont;
		public TMP_FontAsset monospacedFont;

		
		protected override void ApplyFonts(SquaredCompresedElements[] elements,SquaredCompressedConfig config)
		{

			Debug.Log( string.Format("ApplyFonts: {0}\n", config.Font));
			var font = config.Font == SquaredCompressedConfig.FontType.Proportional
				? proportionalFont
				: monospacedFont;
			foreach (var element in elements)
			{
				element.text.font = font;
			}
		}
	}
}
