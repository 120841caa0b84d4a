/*
 * Applies a font style from the skin to TextMeshPro text. ApplySkin acts only when the skinnable
 * is a SkinnableTextMeshPro with a text component and the font style found by its Selector is a
 * TextMeshProStyle; otherwise it returns after the base call.
 */
using CoreSkin;
using TMPro;
using UnityEngine;

namespace CoreSkin
{
    public class TextMeshProTextSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            var text = (skinnable as SkinnableTextMeshPro)?.Text;
            var textStyle = skin?.GetFontStyle(skinnable.Selector) as TextMeshProStyle;
            
            if (textStyle == null || text == null)
            {
                return;
            }
            
            SkinTextMeshPro(text, textStyle);
        }
        
        private void SkinTextMeshPro(TextMeshProUGUI text, TextMeshProStyle textStyle)
        {
            // A style without a font asset keeps the current font, and every other setting is
            // copied as is.
            text.font = textStyle.fontAsset != null ? textStyle.fontAsset : text.font;
            text.fontStyle = textStyle.tmProFontStyle;
            text.fontSize = textStyle.fontSize;
            text.fontSizeMin = textStyle.fontSizeMin;
            text.fontSizeMax = textStyle.fontSizeMax;
            text.enableAutoSizing = textStyle.useAutoSize;
            text.color = textStyle.vertexColor;
            text.characterSpacing = textStyle.characterSpacing;
            text.wordSpacing = textStyle.wordSpacing;
            text.lineSpacing = textStyle.lineSpacing;
            text.paragraphSpacing = textStyle.paragraphSpacing;
            text.alignment = textStyle.textAlignment;
            text.textWrappingMode = textStyle.textWrappingMode;
            text.overflowMode = textStyle.textOverflowMode;
            text.horizontalMapping = textStyle.horizontalMapping;
            text.verticalMapping = textStyle.verticalMapping;
            text.mappingUvLineOffset = textStyle.lineOffset;
            
            // Only a visible shadow sets the underlay: nonzero alpha and a nonzero offset on
            // either axis, so alpha 0.5 with offset (1, 0) applies and offset (0, 0) does not.
            // Otherwise the material is left alone and any earlier underlay stays.
            if (!Mathf.Approximately(textStyle.shadowColor.a, 0) &&
                (!Mathf.Approximately(textStyle.shadowOffset.x, 0) || !Mathf.Approximately(textStyle.shadowOffset.y, 0)))
            {
                // Each call that reaches here makes a new copy of the shared material, so the
                // underlay settings do not reach other texts using the same material.
                var fontInstanceMaterial = Object.Instantiate(text.fontSharedMaterial);
                text.fontSharedMaterial = fontInstanceMaterial;
                fontInstanceMaterial.EnableKeyword("UNDERLAY_ON");
                fontInstanceMaterial.SetFloat(ShaderUtilities.ID_UnderlayOffsetX, textStyle.shadowOffset.x);
                fontInstanceMaterial.SetFloat(ShaderUtilities.ID_UnderlayOffsetY, textStyle.shadowOffset.y);
                fontInstanceMaterial.SetColor(ShaderUtilities.ID_UnderlayColor, textStyle.shadowColor);
            }
        }
    }
}
