/*
 * Defines the style assets a skin hands out by key. Each one derives from BaseStyle, so it is a
 * ScriptableObject saved as an asset and returned through IStyle. ButtonStateColors and
 * ButtonStateGradients hold one value per button state. They choose among those values either from
 * a live SkinnableButton or from a GeneralResponseButtonState. The other classes are sets of
 * serialized fields with defaults and do no work of their own. CreateAssetMenu lists each one
 * under Skinning in the editor's create menu.
 */
using System;
using CoreStyle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSkin
{
    /// <summary>Base of every style asset a skin keys by name.</summary>
    public class BaseStyle : ScriptableObject, IStyle
    {
    }

    /// <summary>The states a response button is drawn in.</summary>
    public enum GeneralResponseButtonState
    {
        /// <summary>
        /// Only these four states exist, so nothing passed to ForState can pick the selected value.
        /// </summary>
        Normal,
        Highlighted,
        Pressed,
        Disabled
    }

    /// <summary>
    /// One colour per button state. A disabled button takes the disabled colour first, then a
    /// pressed one the pressed colour, then a hovered one the highlighted colour, then a selected
    /// one the selected colour; otherwise the normal colour.
    /// </summary>
    [Serializable]
    public class ButtonStateColors
    {
        /// <summary>
        /// Every state defaults to white except disabled, which defaults to grey, so a fresh asset
        /// looks the same when normal, hovered, pressed or selected.
        /// </summary>
        public Color normal = Color.white;
        public Color highlighted = Color.white;
        public Color pressed = Color.white;
        public Color selected = Color.white;
        public Color disabled = Color.gray;

        /// <summary>
        /// The order of the checks sets the priority: a non-interactable button gets disabled even
        /// while pressed, and a pressed button that is also hovered gets pressed. Example: an
        /// interactable button with the pointer in but not down, and also selected, gets
        /// highlighted, because the hover check comes before the selected check.
        /// </summary>
        public Color Evaluate(SkinnableButton button)
        {
            if (!button.IsInteractable) return disabled;
            if (button.PointerIsDown) return pressed;
            if (button.PointerIsIn) return highlighted;
            if (button.IsSelected) return selected;
            return normal;
        }

        /// <summary>
        /// Normal and any value without its own case give normal; selected is never returned from
        /// here.
        /// </summary>
        public Color ForState(GeneralResponseButtonState state) => state switch
        {
            GeneralResponseButtonState.Highlighted => highlighted,
            GeneralResponseButtonState.Pressed => pressed,
            GeneralResponseButtonState.Disabled => disabled,
            _ => normal
        };
    }

    /// <summary>One gradient per button state, picked as ButtonStateColors picks its colour.</summary>
    [Serializable]
    public class ButtonStateGradients
    {
        /// <summary>
        /// Each state gets its own Gradient instance, so editing one state's gradient leaves the
        /// others as they were.
        /// </summary>
        public Gradient normal = new Gradient();
        public Gradient highlighted = new Gradient();
        public Gradient pressed = new Gradient();
        public Gradient selected = new Gradient();
        public Gradient disabled = new Gradient();

        /// <summary>
        /// Same priority as ButtonStateColors.Evaluate: disabled, then pressed, then hovered, then
        /// selected, then normal.
        /// </summary>
        public Gradient Evaluate(SkinnableButton button)
        {
            if (!button.IsInteractable) return disabled;
            if (button.PointerIsDown) return pressed;
            if (button.PointerIsIn) return highlighted;
            if (button.IsSelected) return selected;
            return normal;
        }

        /// <summary>
        /// As in ButtonStateColors.ForState, a value without its own case falls back to normal, and
        /// selected cannot be reached.
        /// </summary>
        public Gradient ForState(GeneralResponseButtonState state) => state switch
        {
            GeneralResponseButtonState.Highlighted => highlighted,
            GeneralResponseButtonState.Pressed => pressed,
            GeneralResponseButtonState.Disabled => disabled,
            _ => normal
        };
    }

    /// <summary>
    /// Button appearance in five groups: base image, fill and stroke, shadows and overlays, label,
    /// and icon.
    /// </summary>
    [CreateAssetMenu(fileName = "ButtonStyle", menuName = "Skinning/Button Style")]
    public class ButtonStyle : BaseStyle
    {
        [Header("Base")]
        public Sprite baseSprite;
        /// <summary>
        /// Sliced by default, so a base sprite with borders keeps its corners when the button
        /// changes size.
        /// </summary>
        public Image.Type baseImageType = Image.Type.Sliced;
        public Material material;
        public bool fillCenter = true;
        public bool preserveAspect;
        public bool useMeshEffect;
        public bool useSharedPixelsPerUnitMultiplier = true;
        public float fillPixelsPerUnitMultiplier = 1f;
        public float strokePixelsPerUnitMultiplier = 1f;
        public float pressedOffset = 6f;

        [Header("Fill and stroke")]
        public ButtonStateGradients fillColor = new ButtonStateGradients();
        public CoreUIGradient.Type fillGradientType = CoreUIGradient.Type.Vertical;
        public ButtonStateGradients strokeColor = new ButtonStateGradients();
        public CoreUIGradient.Type strokeGradientType = CoreUIGradient.Type.Vertical;
        public float strokeThickness;

        [Header("Shadows and overlays")]
        public Color dropShadowColor = new Color(0, 0, 0, 0.5f);
        public Vector2 dropShadowOffset = new Vector2(0, -6);
        public Color innerShadowColor = Color.white;
        public float innerShadowOffset;
        public bool showShadowsWhenDisabled;
        public Sprite shineSprite;
        public Color shineColor = Color.white;
        public bool showShineWhenDisabled;
        public Sprite patternSprite;
        /// <summary>
        /// Tiled by default, so the pattern sprite repeats across the area instead of stretching.
        /// </summary>
        public Image.Type patternImageType = Image.Type.Tiled;
        public float patternPixelsPerUnitMultiplier = 1f;
        public ButtonStateGradients patternColor = new ButtonStateGradients();
        public CoreUIGradient.Type patternGradientType = CoreUIGradient.Type.Vertical;

        [Header("Label")]
        public TMP_FontAsset fontAsset;
        public Font legacyFont;
        public FontStyles fontStyle = FontStyles.Normal;
        /// <summary>
        /// The defaults of 36, with 18 and 72 as bounds, match those of TextMeshProStyle.
        /// </summary>
        public int fontSize = 36;
        public int fontSizeMin = 18;
        public int fontSizeMax = 72;
        public bool autoSize;
        public TextAlignmentOptions textAlignment = TextAlignmentOptions.Center;
        /// <summary>
        /// The label colour is chosen per state through ButtonStateColors, while fill, stroke and
        /// pattern use gradients.
        /// </summary>
        public ButtonStateColors textColor = new ButtonStateColors();
        public Color textShadowColor = new Color(0, 0, 0, 0.5f);
        public Vector2 textShadowOffset;

        [Header("Icon")]
        public Sprite iconSprite;
        public bool alwaysShowIcon;
        public ButtonStateColors iconColor = new ButtonStateColors();
        public bool iconUseNativeSize;
        /// <summary>
        /// The icon defaults to 48 by 48, on the left of the label, with 10 units of spacing.
        /// </summary>
        public Vector2 iconSize = new Vector2(48, 48);
        public bool iconPreserveAspect = true;
        public bool iconOnLeft = true;
        public float labelSpacing = 10f;
    }

    /// <summary>
    /// A single sprite background plus a camera colour, which match the BackgroundImage and
    /// TaskCamera of ISkinnableGeneralBackground.
    /// </summary>
    [CreateAssetMenu(fileName = "BackgroundStyle", menuName = "Skinning/Background Style")]
    public class BackgroundStyle : BaseStyle
    {
        public Sprite sprite;
        public Image.Type typeFace = Image.Type.Simple;
        public Color spriteColor = Color.white;
        public bool keepAspectRatio;
        public Material material;
        public Color cameraBackgroundColor = Color.black;
    }

    /// <summary>
    /// The groups follow the parts ISkinnableComplexBackground exposes: background and blur images,
    /// overlay, gradient, aspect-ratio fitter and canvas group.
    /// </summary>
    [CreateAssetMenu(fileName = "ComplexBackgroundStyle", menuName = "Skinning/Complex Background Style")]
    public class ComplexBackgroundStyle : BaseStyle
    {
        [Header("Image")]
        public Sprite sprite;
        public Sprite blurSprite;
        public Image.Type imageType = Image.Type.Simple;
        public Color spriteColor = Color.white;
        public bool keepAspectRatio;
        public float pixelsPerUnitMultiplier = 1f;
        public Material material;
        public float blurAmount;
        /// <summary>
        /// Defaults to fully transparent black.
        /// </summary>
        public Color overlay = new Color(0, 0, 0, 0);

        /// <summary>The part of the sprite shown, as fractions of its width and height.</summary>
        [Header("Crop")]
        [Range(0, 1)] public float xStart;
        [Range(0, 1)] public float yStart;
        /// <summary>
        /// With the defaults of 0 and 1 the whole sprite is shown. For example, xStart 0.25 with
        /// xEnd 0.75 keeps the middle half of its width.
        /// </summary>
        [Range(0, 1)] public float xEnd = 1f;
        [Range(0, 1)] public float yEnd = 1f;

        [Header("Gradient")]
        public CoreUIGradient.Type gradientType = CoreUIGradient.Type.None;
        public CoreUIGradient.Blend blendMode = CoreUIGradient.Blend.Multiply;
        public bool modifyVertices = true;
        public float offset;
        public float zoom = 1f;
        public Gradient effectGradient = new Gradient();

        [Header("Layout")]
        public AspectRatioFitter.AspectMode aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
        public float aspectRatio = 1f;

        [Header("Canvas group")]
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    /// <summary>
    /// Pairs a sound clip with an image. keepAspectRatio is on by default here, unlike in the two
    /// background styles.
    /// </summary>
    [CreateAssetMenu(fileName = "FeedbackStyle", menuName = "Skinning/Feedback Style")]
    public class FeedbackStyle : BaseStyle
    {
        public AudioClip audioclip;
        public Sprite sprite;
        public Image.Type type = Image.Type.Simple;
        public Color color = Color.white;
        public bool keepAspectRatio = true;
        public Material material;
        public float pixelPerUnitMultiplier = 1f;
    }

    /// <summary>
    /// Text settings for a TextMeshPro field; the shadow colour defaults to fully transparent.
    /// </summary>
    [CreateAssetMenu(fileName = "TextMeshProStyle", menuName = "Skinning/TextMeshPro Style")]
    public class TextMeshProStyle : BaseStyle
    {
        public TMP_FontAsset fontAsset;
        public FontStyles tmProFontStyle = FontStyles.Normal;
        public float fontSize = 36;
        public float fontSizeMin = 18;
        public float fontSizeMax = 72;
        public bool useAutoSize;
        public Color vertexColor = Color.white;
        public float characterSpacing;
        public float wordSpacing;
        public float lineSpacing;
        public float paragraphSpacing;
        public TextAlignmentOptions textAlignment = TextAlignmentOptions.Center;
        public TextWrappingModes textWrappingMode = TextWrappingModes.Normal;
        public TextOverflowModes textOverflowMode = TextOverflowModes.Overflow;
        public TextureMappingOptions horizontalMapping = TextureMappingOptions.Character;
        public TextureMappingOptions verticalMapping = TextureMappingOptions.Character;
        public float lineOffset;
        public Color shadowColor = new Color(0, 0, 0, 0);
        public Vector2 shadowOffset;
    }

    /// <summary>
    /// One colour, white by default.
    /// </summary>
    [CreateAssetMenu(fileName = "ColorStyle", menuName = "Skinning/Color Style")]
    public class ColorStyle : BaseStyle
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Holds both a sprite and a texture, alongside the usual image settings.
    /// </summary>
    [CreateAssetMenu(fileName = "ImageStyle", menuName = "Skinning/Image Style")]
    public class ImageStyle : BaseStyle
    {
        public Sprite sprite;
        public Texture2D texture;
        public Image.Type type = Image.Type.Simple;
        public Color color = Color.white;
        public bool keepAspectRatio = true;
        public Material material;
        public float pixelsPerUnitMultiplier = 1f;
    }

    /// <summary>
    /// A tinted sprite with a gradient effect; its six gradient fields mirror the Gradient group of
    /// ComplexBackgroundStyle.
    /// </summary>
    [CreateAssetMenu(fileName = "ImageGradientStyle", menuName = "Skinning/Image Gradient Style")]
    public class ImageGradientStyle : BaseStyle
    {
        public Sprite sprite;
        public Color color = Color.white;
        public CoreUIGradient.Type gradientType = CoreUIGradient.Type.Vertical;
        public CoreUIGradient.Blend blendMode = CoreUIGradient.Blend.Multiply;
        public bool modifyVertices = true;
        public float offset;
        public float zoom = 1f;
        public Gradient effectGradient = new Gradient();
    }

    /// <summary>
    /// The top-bar fields line up with the Shadow, TopBarImage, TopBarGradient and TopBarShadow of
    /// ISkinnableHUDBar. The Panel fields give colours for the parts of ISkinnableHUDBarPanel.
    /// </summary>
    [CreateAssetMenu(fileName = "HUDBarStyle", menuName = "Skinning/HUD Bar Style")]
    public class HUDBarStyle : BaseStyle
    {
        public Color shadowColor = new Color(0, 0, 0, 0.5f);
        public Sprite topBarSprite;
        public Color topBarColor = Color.white;
        public CoreUIGradient.Type gradientType = CoreUIGradient.Type.Vertical;
        public Gradient topBarGradient = new Gradient();
        public Color topBarShadowColor = new Color(0, 0, 0, 0.5f);
        /// <summary>
        /// The top-bar shadow defaults to half-transparent black, 4 units down.
        /// </summary>
        public Vector2 topBarShadowOffset = new Vector2(0, -4);

        [Header("Panel")]
        public Color panelBaseColor = Color.white;
        public Color panelGradientColor = Color.white;
        public Gradient panelHalftoneGradient = new Gradient();
        public Color panelStrokeColor = Color.white;
        /// <summary>
        /// Panel text defaults to black, while the other panel colours default to white.
        /// </summary>
        public Color panelTextColor = Color.black;
    }
}
