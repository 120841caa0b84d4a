/*
 * Defines a ScriptableObject style asset that holds every value a shaped button takes: box
 * settings for the shadow, border, normal fill and pressed fill, gradient settings for the normal
 * and pressed faces, text font and per-state colors, and alpha levels. StyledShapedButton copies
 * these fields onto a ShapedButton's LeanBox shapes, gradients and label, so each field here has a
 * matching target there. KeyedStyleShapedButton lets the assets be looked up by string key.
 */
using UnityEngine;
using TMPro;
using LightJson;

namespace CoreStyle
{
    [CreateAssetMenu(fileName = "ShapedButton", menuName = "Style Assets/Component/Button/Shaped Button", order = 1)]
    public class StyleShapedButton : ScriptableObject, ICoreStyle
    {
        /// <summary>
        /// The one radius is written to the shadow, border, fill and pressed fill boxes alike, so
        /// all four layers keep matching corners.
        /// </summary>
        [Header("Shared-Props")]
        public float radius;
        public float inflateShadow;
        public Color colorShadow;
        public Color colorShadowDisabled;
        public float inflateBorder;
        public Color colorBorder;
        public Color colorBorderDisabled;
        public float inflateFill;

        [Header("Gradient-Fill")]
        public CoreUIGradient.Type gradientType;
        /// <summary>
        /// The inspector limits this to -1..1. It is copied to the normal gradient's Offset.
        /// </summary>
        [Range(-1.0f, 1.0f)] public float offset;
        public float inflatePressed;

        [Header("Gradient-Pressed")]
        public CoreUIGradient.Type gradientTypePressed;
        [Range(-1.0f, 1.0f)] public float offsetPressed;

        [Header("Text")]
        public TMP_FontAsset font;
        public float fontSize;
        public float lineSpacing;
        public float characterSpacing;
        public TextAlignmentOptions alignment;

        public string Id { get; set; }

        /// <summary>
        /// Only copied onto the button's alphaNormal and alphaDisabled fields.
        /// </summary>
        public float alphaNormal = 1;
        public float alphaDisabled = 0.25f;


        [Header("Shadow")]
        public float blurShadow = 0.5f;
        public float thicknessShadow = -1f;

        [Header("Border")]
        public float blurBorder = 0.5f;
        public float thicknessBorder = -1f;


        [Header("Fill")]
        public float blurFill = 0.5f;
        public float thicknessFill = -1f;
        public Color colorFillNormal = Color.white;
        public Color colorFillHover = Color.white;
        public Color colorFillPressed = Color.white;
        public Color colorFillDisabled = Color.white;

        public CoreUIGradient.Blend blendMode = CoreUIGradient.Blend.Multiply;
        public bool modifyVertices = true;
        [Range(0.1f, 10)]
        public float zoom = 1.0f;
        /// <summary>
        /// Defaults to a black-to-white ramp. The initializer builds a separate Gradient for each
        /// asset instance.
        /// </summary>
        public Gradient effectGradient = new Gradient
        {
            colorKeys = new GradientColorKey[] { new GradientColorKey(Color.black, 0.0f), new GradientColorKey(Color.white, 1.0f) }
        };

        [Header("Pressed")]
        public float blurPressed = 0.5f;
        public float thicknessPressed = -1f;
        /// <summary>
        /// A single color for the pressed box, rather than one per state as the fill has.
        /// </summary>
        public Color colorPressed = Color.white;

        public CoreUIGradient.Blend blendModePressed = CoreUIGradient.Blend.Multiply;
        public bool modifyVerticesPressed = true;
        [Range(0.1f, 10)]
        public float zoomPressed = 1.0f;
        public Gradient effectGradientPressed = new Gradient
        {
            colorKeys = new GradientColorKey[] { new GradientColorKey(Color.black, 0.0f), new GradientColorKey(Color.white, 1.0f) }
        };

        public Color colorTextNormal = Color.black;
        public Color colorTextHover = Color.gray;
        public Color colorTextPressed = Color.white;
        public Color colorTextDisabled = Color.gray;


        public JsonObject ToJson()
        {
            return null;
        }

        public void ApplyJson(JsonObject jsonObject)
        {
        }
    }

    [System.Serializable]
    public class KeyedStyleShapedButton : KDictionary<string, StyleShapedButton> { }
}
