/*
 * Applies a shared button style asset to a ShapedButton on the same object. ApplyStyle looks up
 * the StyleShapedButton for this component's Selector in a CoreStyleSet. It copies radius, blur,
 * thickness and inflate onto the four boxes, font and text settings onto the label, state colors
 * and alphas onto the button's fields, and gradient settings onto both gradients. It then calls
 * the button's own ApplyStyle so the copied colors reach the shapes.
 */
using CoreStyle;
using TMPro;
using UnityEngine;

namespace CoreStyle
{
    public class StyledShapedButton : StyledContainer, ICoreStyledRef
    {
        [field: SerializeField]
        public string Selector { get; set; } = "";

        public override string GetComponentType()
        {
            return "ExtendedButton";
        }

        public string RefType { get => "Button"; }

        public ShapedButton button;

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null)
        {
            // The lookup uses the serialized Selector. When the set has no style for it, nothing
            // changes.
            var style = styleSet.GetShapedButtonStyle(Selector);
            if (style == null) return;

            if (button == null)
            {
                // The ShapedButton is fetched on first use and cached. If there is none on this
                // object, the style is not applied.
                button = GetComponent<ShapedButton>();
            }

            if (button == null) return;

            button.colorShadow = style.colorShadow;
            button.colorShadowDisabled = style.colorShadowDisabled;
            // The same style.radius goes to all four boxes, so their corners line up.
            button.shadow.Radius = style.radius;
            button.shadow.Blur = style.blurShadow;
            button.shadow.Thickness = style.thicknessShadow;
            button.shadow.Inflate = style.inflateShadow;

            button.colorBorder = style.colorBorder;
            button.colorBorderDisabled = style.colorBorderDisabled;
            button.border.Radius = style.radius;
            button.border.Blur = style.blurBorder;
            button.border.Thickness = style.thicknessBorder;
            button.border.Inflate = style.inflateBorder;

            button.colorFillNormal = style.colorFillNormal;
            button.colorFillHover = style.colorFillHover;
            button.colorFillPressed = style.colorFillPressed;
            button.colorFillDisabled = style.colorFillDisabled;
            button.fill.Radius = style.radius;
            button.fill.Blur = style.blurFill;
            button.fill.Thickness = style.thicknessFill;
            button.fill.Inflate = style.inflateFill;


            // The pressed fill and both gradients are skipped when absent. Shadow, border, fill
            // and text must be assigned.
            if (button.fillPressed != null)
            {
                button.fillPressed.Radius = style.radius;
                button.fillPressed.Blur = style.blurPressed;
                button.fillPressed.Thickness = style.thicknessPressed;
                button.fillPressed.Inflate = style.inflatePressed;
                button.fillPressed.color = style.colorPressed;
            }

            button.text.font = style.font;
            button.text.fontSize = style.fontSize;
            button.text.lineSpacing = style.lineSpacing;
            button.text.characterSpacing = style.characterSpacing;
            button.text.alignment = style.alignment;

            button.colorTextNormal = style.colorTextNormal;
            button.colorTextHover = style.colorTextHover;
            button.colorTextPressed = style.colorTextPressed;
            button.colorTextDisabled = style.colorTextDisabled;
            // Text color is set directly as well as stored in the field.
            button.text.color = style.colorTextNormal;


            button.alphaNormal = style.alphaNormal;
            button.alphaDisabled = style.alphaDisabled;

            if (button.gradient != null)
            {
                button.gradient.GradientType = style.gradientType;
                button.gradient.BlendMode = style.blendMode;
                button.gradient.ModifyVertices = style.modifyVertices;
                button.gradient.Offset = style.offset;
                button.gradient.Zoom = style.zoom;
                button.gradient.EffectGradient = style.effectGradient;
            }

            if (button.gradientPressed != null)
            {
                button.gradientPressed.GradientType = style.gradientTypePressed;
                button.gradientPressed.BlendMode = style.blendModePressed;
                button.gradientPressed.ModifyVertices = style.modifyVerticesPressed;
                button.gradientPressed.Offset = style.offsetPressed;
                button.gradientPressed.Zoom = style.zoomPressed;
                button.gradientPressed.EffectGradient = style.effectGradientPressed;
            }
            // Must come last, because it reads the shadow, border, fill and text colors just
            // copied. Without this call they would not reach the shapes.
            button.ApplyStyle();
        }
    }
}
