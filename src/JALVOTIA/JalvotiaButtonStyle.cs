/*
 * Holds the sprites, image types, per-state colours, text settings and gradient settings for one
 * button look. JalvotiaStylesSet keys these assets, and JalvotiaButtonStyleObserver writes them
 * onto a JalvotiaButton's three images, its label and its optional UIGradient.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Michsky.MUIP;

namespace JALVOTIA
{
    /// <summary>
    /// Asset holding every value JalvotiaButtonStyleObserver copies onto a JalvotiaButton.
    /// </summary>
    [CreateAssetMenu(fileName = "JalvotiaButtonStyle", menuName = "Assessment Assets/JALVOTIA/Style/Button", order = 1)]
    public class JalvotiaButtonStyle : ScriptableObject
    {
        // Text
        [Header("Text")]
        public TMP_FontAsset font;
        /// <summary>
        /// fontSize, lineSpacing and characterSpacing go straight onto the button's TextMeshPro
        /// label.
        /// </summary>
        public float fontSize;
        public float lineSpacing;
        public float characterSpacing;
        public TextAlignmentOptions alignment;

        // Shadow Image
        [Header("Image-Shadow")]
        public Sprite spriteShadow;
        [Header("Image-Highlight")]
        public Sprite spriteHighlight;
        [Header("Image-Face")]
        public Sprite spriteFace;

        // Button
        [Header("Shared-Props")]
        public bool fillCenterShadow = true;
        /// <summary>
        /// Applied, like fillCenterShadow above, to all three images: shadow, highlight and face.
        /// </summary>
        public float pixelsPerUnitMultiplier = 1f;
        /// <summary>
        /// Copied onto the button's alphaNormal and alphaDisabled; the disabled default is a
        /// quarter opacity.
        /// </summary>
        public float alphaNormal = 1.0f;
        public float alphaDisabled = 0.25f;
        // Image-Shadow props
        public Image.Type typeShadow = Image.Type.Sliced;
        public Color colorShadow = Color.black;
        public Color colorShadowDisabled = Color.black;
        // Image-Highlight props
        public Image.Type typeHighlight = Image.Type.Sliced;
        public Color colorHighlight = Color.white;
        public Color colorHighlightDisabled = Color.white;
        // Image-Face props
        public Image.Type typeFace = Image.Type.Sliced;
        /// <summary>
        /// Face and text colours come as one value per interaction state, and the observer copies
        /// all four of each onto the button.
        /// </summary>
        public Color colorFaceNormal = Color.white;
        public Color colorFaceHover = Color.white;
        public Color colorFacePressed = Color.white;
        public Color colorFaceDisabled = Color.white;
        // Text props
        public Color colorTextNormal = Color.black;
        public Color colorTextHover = Color.gray;
        public Color colorTextPressed = Color.white;
        public Color colorTextDisabled = Color.gray;

        // Gradient
        [Header("Gradient")]
        public UIGradient.Type gradientType;
        public UIGradient.Blend blendMode = UIGradient.Blend.Multiply;
        public bool modifyVertices = true;
        /// <summary>
        /// These are slider limits in the inspector only; values set from code are not clamped
        /// here.
        /// </summary>
        [Range(-1, 1)]
        public float offset;
        [Range(0.1f, 10f)]
        public float zoom = 1f;
        /// <summary>
        /// The default gradient runs from black at position 0 to white at position 1.
        /// </summary>
        public Gradient effectGradient = new Gradient
        {
            colorKeys = new GradientColorKey[2]
            {
                new GradientColorKey(Color.black, 0f),
                new GradientColorKey(Color.white, 1f)
            }
        };
    }
}
