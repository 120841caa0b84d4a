/*
 * Styles a GeneralResponseButton from the skin's button style chosen by Selector: its face, shadow
 * and highlight images, its main and key labels, and its active and inactive alpha. Awake looks up
 * the SkinManager in this object's context under the key "skin" and applies its style set when
 * found. Each image and label is written only if the button has it.
 */
using CoreSkin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle.Components {
    using TaskPattern;
    
    public class AutoStyledGeneralResponseButton : StyledContainer, ICoreStyledRef {
        
        [field: SerializeField]
        public string Selector { get; set; } = "";

        /// <summary>
        /// Left empty, it is filled from a component on the same GameObject the first time
        /// ApplyStyle runs.
        /// </summary>
        public GeneralResponseButton button;

        private bool
            m_faceUsesGradient,
            m_strokeUsesGradient;

        private CoreUIGradient
            m_gradientFace,
            m_gradientStroke;

        void Awake() {
            if (GlobalServiceProvider.TryGetResourceFromContext<SkinManager>(
                    GlobalServiceProvider.GetContextId(this), 
                    "skin", 
                    out var skinMgr)
            ) ApplyStyle(skinMgr.Skin.styleSet);
        }

        public string RefType {
            get { return "BasicButton"; }
        }

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            // The selector argument is never read; Selector picks the style, and a missing style
            // returns before any change.
            CoreStyleExtendedButton buttonStyle = styleSet.GetButtonStyle(Selector);
            if (buttonStyle == null) return;

            // TryGetComponent both finds and stores the button, so the lookup only runs while the
            // field is still empty; without a button nothing is styled.
            if (button == null && !TryGetComponent(out button)) {
                return;
            }
            
            // These checks use Unity's object test, so an unassigned or destroyed Image is
            // skipped.
            if (button.imageFace) {
                button.imageFace.sprite = buttonStyle.spriteFace;
                button.imageFace.type = buttonStyle.typeFace;
                button.imageFace.fillCenter = buttonStyle.fillCenterShadow;
                button.imageFace.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;
                // Only the face gets a color here; shadow and highlight keep the color they
                // already have.
                button.imageFace.color = buttonStyle.colorFaceNormal;
            }
            
            if (button.imageShadow) {
                button.imageShadow.sprite = buttonStyle.spriteShadow;
                button.imageShadow.type = buttonStyle.typeShadow;
                button.imageShadow.fillCenter = buttonStyle.fillCenterShadow;
                button.imageShadow.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;
            }
            
            if (button.imageHighlight) {
                button.imageHighlight.sprite = buttonStyle.spriteHighlight;
                button.imageHighlight.type = buttonStyle.typeHighlight;
                button.imageHighlight.fillCenter = buttonStyle.fillCenterShadow;
                button.imageHighlight.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;
            }

            if (button.labelText != null) {
                button.labelText.font = buttonStyle.font;
                button.labelText.fontSize = buttonStyle.fontSize;
                button.labelText.lineSpacing = buttonStyle.lineSpacing;
                button.labelText.characterSpacing = buttonStyle.characterSpacing;
                button.labelText.alignment  = buttonStyle.alignment;
                button.labelText.color = buttonStyle.colorTextNormal;
            }

            // The key label takes font and layout from the style but keeps its own color.
            if (button.keyLabelText != null) {
                button.keyLabelText.fontSize = buttonStyle.fontSize;
                button.keyLabelText.font = buttonStyle.font;
                button.keyLabelText.lineSpacing = buttonStyle.lineSpacing;
                button.keyLabelText.characterSpacing = buttonStyle.characterSpacing;
                button.keyLabelText.alignment = buttonStyle.alignment;
            }

            // The alpha values are set even when every image and label was missing.
            button.activeAlpha = buttonStyle.alphaNormal;
            button.inactiveAlpha = buttonStyle.alphaDisabled;
        }
    }
}
