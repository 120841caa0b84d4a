/*
 * Copies a button style, looked up by Selector in a CoreStyleSet, onto a sibling
 * CoreExtendedButton. Sprites, image types, fill and pixels-per-unit are written directly to the
 * images. Colors and alphas go into the button's fields. Text font settings are set on the text
 * component. It returns without changes when no style is found or no CoreExtendedButton is
 * present.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CoreStyle {
    public class CoreStyledExtendedButton : StyledContainer, ICoreStyledRef {

        /// <summary>
        /// Lets Unity serialize the backing field of this auto-property, so the selector is saved
        /// with the object.
        /// </summary>
        [field: SerializeField]
        public string Selector { get; set; } = "";

        public CoreExtendedButton button;

        public override string GetComponentType() {
            return "ExtendedButton";
        }

        public string RefType {
            get { return "Button"; }
        }

        /// <summary>
        /// The lookup uses the Selector property, not the selector argument.
        /// </summary>
        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            var style = styleSet.GetButtonStyle(Selector);

            if(style == null) {
                return;
            }

            // Falls back to a CoreExtendedButton on the same GameObject when none is assigned.
            if(button == null) {
                button = GetComponent<CoreExtendedButton>();
            }

            if(button == null) {
                return;
            }

            // Colors copied into the button's fields reach the images only when ApplyStyle runs at
            // the end.
            button.imageShadow.sprite = style.spriteShadow;
            button.imageShadow.type = style.typeShadow;
            button.colorShadow = style.colorShadow;
            button.colorShadowDisabled = style.colorShadowDisabled;
            button.imageShadow.fillCenter = style.fillCenterShadow;
            // Uses the shared multiplier when useSharedPixelsPerUnitMultiplier is set, otherwise
            // the per-image value. For example, shared true with pixelsPerUnitMultiplier 2 gives 2
            // for all three images.
            button.imageShadow.pixelsPerUnitMultiplier = style.useSharedPixelsPerUnitMultiplier ? style.pixelsPerUnitMultiplier : style.pixelsPerUnitMultiplierShadow;

            button.imageHighlight.sprite = style.spriteHighlight;
            button.imageHighlight.type = style.typeHighlight;
            button.colorHighlight = style.colorHighlight;
            button.colorHighlightDisabled = style.colorHighlightDisabled;
            // The same fillCenterShadow flag also sets fill for the highlight and, below, the face
            // image.
            button.imageHighlight.fillCenter = style.fillCenterShadow;
            button.imageHighlight.pixelsPerUnitMultiplier = style.useSharedPixelsPerUnitMultiplier ? style.pixelsPerUnitMultiplier : style.pixelsPerUnitMultiplierHighlight;

            button.imageFace.sprite = style.spriteFace;
            button.imageFace.type = style.typeFace;
            button.colorFaceNormal = style.colorFaceNormal;
            button.colorFaceHover = style.colorFaceHover;
            button.colorFacePressed = style.colorFacePressed;
            button.colorFaceDisabled = style.colorFaceDisabled;
            button.imageFace.fillCenter = style.fillCenterShadow;
            button.imageFace.pixelsPerUnitMultiplier = style.useSharedPixelsPerUnitMultiplier ? style.pixelsPerUnitMultiplier : style.pixelsPerUnitMultiplierFace;

            button.text.font = style.font;
            button.text.fontSize = style.fontSize;
            button.text.lineSpacing = style.lineSpacing;
            button.text.characterSpacing = style.characterSpacing;
            button.text.alignment = style.alignment;
            button.colorTextNormal = style.colorTextNormal;
            button.colorTextHover = style.colorTextHover;
            button.colorTextPressed = style.colorTextPressed;
            button.colorTextDisabled = style.colorTextDisabled;
            // Both this line and ApplyStyle below set the text to the normal text color.
            button.text.color = style.colorTextNormal;

            button.alphaNormal = style.alphaNormal;
            button.alphaDisabled = style.alphaDisabled;

            // Gradient settings are skipped when the button has no gradient assigned.
            if(button.gradient != null) {
                button.gradient.GradientType = style.gradientType;
                button.gradient.BlendMode = style.blendMode;
                button.gradient.ModifyVertices = style.modifyVertices;
                button.gradient.Offset = style.offset;
                button.gradient.Zoom = style.zoom;
                button.gradient.EffectGradient = style.effectGradient;
            }

            // Must come last so the images and text pick up the colors copied above.
            button.ApplyStyle();
        }
    }
}
