/*
 * Copies every field of the JalvotiaButtonStyle stored under styleKey onto the assigned
 * JalvotiaButton. That covers the sprite, type, fill and pixel density of the shadow, highlight
 * and face images, the per-state colours, label font settings, alpha values and, if present, the
 * gradient. The inherited LateUpdate runs this every frame while the style set allows dynamic
 * updates, and OnStyleChanged runs it on demand. A missing button or an unknown key makes it
 * return before writing anything, so the button keeps its last look.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class JalvotiaButtonStyleObserver : JalvotiaStyleObserver
	{
		public JalvotiaButton button;

		protected override void ApplyStyle()
		{
			if (button == null)
			{
				return;
			}
			// GetButtonStyle returns null instead of throwing when the key is absent.
			JalvotiaButtonStyle buttonStyle = _styleSet.GetButtonStyle(styleKey);
			if (buttonStyle == null)
			{
				return;
			}
			if (log)
			{
				Debug.Log("<b>[JalvotiaButtonStyleObserver]</b> Applying style " + styleKey + " to " + button.name, this);
			}
	        button.imageShadow.sprite = buttonStyle.spriteShadow;
	        button.imageShadow.type = buttonStyle.typeShadow;
	        button.colorShadow = buttonStyle.colorShadow;
	        button.colorShadowDisabled = buttonStyle.colorShadowDisabled;
	        button.imageShadow.fillCenter = buttonStyle.fillCenterShadow;
	        button.imageShadow.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;
	        button.imageHighlight.sprite = buttonStyle.spriteHighlight;
	        button.imageHighlight.type = buttonStyle.typeHighlight;
	        button.colorHighlight = buttonStyle.colorHighlight;
	        button.colorHighlightDisabled = buttonStyle.colorHighlightDisabled;
	        // The highlight and face images reuse the style's fillCenterShadow value, as the
	        // shadow image does.
	        button.imageHighlight.fillCenter = buttonStyle.fillCenterShadow;
	        button.imageHighlight.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;
	        button.imageFace.sprite = buttonStyle.spriteFace;
	        button.imageFace.type = buttonStyle.typeFace;
	        button.colorFaceNormal = buttonStyle.colorFaceNormal;
	        button.colorFaceHover = buttonStyle.colorFaceHover;
	        button.colorFacePressed = buttonStyle.colorFacePressed;
	        button.colorFaceDisabled = buttonStyle.colorFaceDisabled;
	        button.imageFace.fillCenter = buttonStyle.fillCenterShadow;
	        button.imageFace.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;
	        button.text.font = buttonStyle.font;
	        button.text.fontSize = buttonStyle.fontSize;
	        button.text.lineSpacing = buttonStyle.lineSpacing;
	        button.text.characterSpacing = buttonStyle.characterSpacing;
	        button.text.alignment = buttonStyle.alignment;
	        button.colorTextNormal = buttonStyle.colorTextNormal;
	        button.colorTextHover = buttonStyle.colorTextHover;
	        button.colorTextPressed = buttonStyle.colorTextPressed;
	        button.colorTextDisabled = buttonStyle.colorTextDisabled;
	        // The label's current colour is set to the normal text colour directly, in addition to
	        // storing it on the button.
	        button.text.color = buttonStyle.colorTextNormal;
	        button.alphaNormal = buttonStyle.alphaNormal;
	        button.alphaDisabled = buttonStyle.alphaDisabled;

			// Gradient
			if (button.gradient != null)
	        {
				// Gradient settings are written only when the button has a UIGradient; otherwise
				// they are ignored.
				button.gradient.GradientType = buttonStyle.gradientType;
				button.gradient.BlendMode = buttonStyle.blendMode;
				button.gradient.ModifyVertices = buttonStyle.modifyVertices;
				button.gradient.Offset = buttonStyle.offset;
				button.gradient.Zoom = buttonStyle.zoom;
				button.gradient.EffectGradient = buttonStyle.effectGradient;
			}
	    }
	}
}
