/*
 * Defines a ScriptableObject asset that holds a complete button look: sprites, image types and
 * state colors for the shadow, highlight and face layers, text font settings and colors, normal
 * and disabled alpha, and gradient-effect settings. Styled components read these values and copy
 * them onto button instances. KeyedCoreStyleButton groups such assets under string keys.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

namespace CoreStyle {
    [CreateAssetMenu(fileName = "CoreButtonStyle", menuName = "Style Assets/Component/Button/Core Button Style", order = 1)]
    public class CoreStyleButton : ScriptableObject, ICoreStyle {

        /// <summary>
        /// An auto-property without a serialized backing field, so Unity does not save it with the
        /// asset.
        /// </summary>
        public string Id { get; set; }

        [Header("Shared-Props")]
        public bool fillCenterShadow = true;
        public float pixelsPerUnitMultiplier = 1;

        public float alphaNormal = 1.0f;
        public float alphaDisabled = 0.25f;

        [Header("Image-Shadow")]
        public Sprite spriteShadow;
        public Image.Type typeShadow = Image.Type.Sliced;
        public Color colorShadow = Color.black;
        public Color colorShadowDisabled = Color.black;

        [Header("Image-Highlight")]
        public Sprite spriteHighlight;
        public Image.Type typeHighlight = Image.Type.Sliced;
        public Color colorHighlight = Color.white;
        public Color colorHighlightDisabled = Color.white;

        [Header("Image-Face")]
        public Sprite spriteFace;
        public Image.Type typeFace = Image.Type.Sliced;
        public Color colorFaceNormal = Color.white;
        public Color colorFaceHover = Color.white;
        public Color colorFacePressed = Color.white;
        public Color colorFaceDisabled = Color.white;

        [Header("Text")]
        public TMP_FontAsset font;
        public float fontSize;
        public float lineSpacing;
        public float characterSpacing;
        public TextAlignmentOptions alignment;
        public Color colorTextNormal = Color.black;
        public Color colorTextHover = Color.gray;
        public Color colorTextPressed = Color.white;
        public Color colorTextDisabled = Color.gray;

        [Header("Gradient")]
        public CoreUIGradient.Type gradientType;
        public CoreUIGradient.Blend blendMode = CoreUIGradient.Blend.Multiply;
        public bool modifyVertices = true;
        /// <summary>
        /// The Range attribute limits only the inspector slider, here to -1 through 1. Values
        /// assigned from code are not clamped.
        /// </summary>
        [Range(-1, 1)] public float offset = 0.0f;
        /// <summary>
        /// The inspector slider runs from 0.1 to 10, and values set from code are not limited.
        /// </summary>
        [Range(0.1f, 10)] public float zoom = 1.0f;
        /// <summary>
        /// Defaults to a two-key gradient that runs from black at time 0 to white at time 1.
        /// </summary>
        public Gradient effectGradient = new Gradient()
        {
            colorKeys = new GradientColorKey[2]
            {
                new GradientColorKey() { color = Color.black, time = 0.0f },
                new GradientColorKey() { color = Color.white, time = 1.0f }
            }
        };

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public void ApplyJson(LightJson.JsonObject jsonObject) {
            
        }
    }

    /// <summary>
    /// Marked Serializable so Unity can serialize fields holding this string-to-style collection.
    /// </summary>
    [Serializable]
    public class KeyedCoreStyleButton : KDictionary<string, CoreStyleButton> {

    }
}
