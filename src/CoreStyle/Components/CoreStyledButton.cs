/*
 * Copies a skin button style onto a CoreExtendedButton. This covers sprites and slicing for its
 * shadow, highlight and face images, the per-state face, shadow, highlight and text colors, label
 * font and layout, the alpha pair and an optional gradient effect. The style is picked from the
 * style set by Selector, and the button is either assigned or found on the same GameObject. This
 * class applies nothing by itself, so a caller such as StyledRoot.ApplyStyle or a subclass's Awake
 * must invoke ApplyStyle.
 */
using CoreButton = CoreStyle.CoreExtendedButton;
using UnityEngine;

namespace CoreStyle.Components {
    public class CoreStyledButton : StyledContainer, ICoreStyledRef {

        [field: SerializeField]
        public string Selector { get; set; } = "";

        public CoreButton button;

        public string RefType {
            get { return "Button"; }
        }

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            // The selector argument is never read. A style name unknown to the set returns before
            // the button is even looked up.
            CoreStyleExtendedButton buttonStyle = styleSet.GetButtonStyle(Selector);
            if (buttonStyle == null) return;

            // A found button is kept in the field; with none on the GameObject the method returns
            // without changes.
            if (button == null) {
                button = GetComponent<CoreButton>();
            }

            if (button == null) {
                return;
            }

            // From here on the shadow, highlight and face images and the text are used without
            // checks, so each must be set on the button.
            button.imageShadow.sprite = buttonStyle.spriteShadow;
            button.imageShadow.type = buttonStyle.typeShadow;
            // State colors are stored on the button rather than painted onto the images here.
            button.colorShadow = buttonStyle.colorShadow;
            button.colorShadowDisabled = buttonStyle.colorShadowDisabled;
            button.imageShadow.fillCenter = buttonStyle.fillCenterShadow;
            button.imageShadow.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;

            button.imageHighlight.sprite = buttonStyle.spriteHighlight;
            button.imageHighlight.type = buttonStyle.typeHighlight;
            button.colorHighlight = buttonStyle.colorHighlight;
            button.colorHighlightDisabled = buttonStyle.colorHighlightDisabled;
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
            button.text.alignment  = buttonStyle.alignment;

            button.colorTextNormal = buttonStyle.colorTextNormal;
            button.colorTextHover = buttonStyle.colorTextHover;
            button.colorTextPressed = buttonStyle.colorTextPressed;
            button.colorTextDisabled = buttonStyle.colorTextDisabled;
            // Only the label gets a color right away, the normal text color; the other text colors
            // stay stored on the button.
            button.text.color = buttonStyle.colorTextNormal;

            button.alphaNormal = buttonStyle.alphaNormal;
            button.alphaDisabled = buttonStyle.alphaDisabled;
            // The gradient is optional; without one the style's gradient settings are ignored.
            if (button.gradient != null)
            {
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
