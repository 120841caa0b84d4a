/*
 * Defines the data side of a Unity UI styling system. ScriptableObject style assets (buttons,
 * fonts, colors, images, text values) are grouped by string key in a CoreStyleSet. Component
 * classes take a serialized selector, look up a style or a provider resource, and write the result
 * onto an Image or TextMeshProUGUI on the same GameObject. When a lookup misses, the getter or
 * provider returns null and the component leaves its target unchanged. The snapshot classes
 * derived from CoreComponentData call SetInfo first to record style and prefab references, then
 * copy the current values of a live component. ImageSetImage also resizes its Image from
 * ImageFitterOptions after the sprite is replaced.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LightJson;
using LightJson.Serialization;
using LTX.Stubs;
using Packages.Core.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CoreStyle;
using CoreTro;
using CoreUtils;
using NavigationStyle;
using TMPro;
using Unity.Entities;
using UnityEngine.Serialization;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

namespace CoreStyle {
//----------------------
// buttons

    [CreateAssetMenu(fileName = "CoreExtendedButtonStyle", menuName = "Style Assets/Component/Button/Extended Core Button Style", order = 1)]
    public class CoreStyleExtendedButton : ScriptableObject, ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public void ApplyJson(LightJson.JsonObject jsonObject) { }

        /// <summary>
        /// The headers split the button into three images (shadow, highlight, face) and a text
        /// block, each with its own sprite, Image.Type and per-state colors. Shared-Props holds the
        /// settings that are not tied to one layer.
        /// </summary>
        [Header("Shared-Props")]
        public bool fillCenterShadow = true;
        public bool useSharedPixelsPerUnitMultiplier = true;
        public float pixelsPerUnitMultiplier = 1f;
        public float alphaNormal = 1f;
        public float alphaDisabled = 0.25f;

        [Header("Image-Shadow")]
        public Sprite spriteShadow;
        /// <summary>
        /// New assets default every image layer to Sliced, so nine-slice borders on the sprites
        /// take effect unless this is changed.
        /// </summary>
        public Image.Type typeShadow = Image.Type.Sliced;
        public Color colorShadow = Color.black;
        public Color colorShadowDisabled = Color.black;

        public float pixelsPerUnitMultiplierShadow = 1f;

        [Header("Image-Highlight")]
        public Sprite spriteHighlight;
        public Image.Type typeHighlight = Image.Type.Sliced;
        public Color colorHighlight = Color.white;
        public Color colorHighlightDisabled = Color.white;
        public float pixelsPerUnitMultiplierHighlight = 1f;


        [Header("Image-Face")]
        public Sprite spriteFace;
        public Image.Type typeFace = Image.Type.Sliced;
        public float pixelsPerUnitMultiplierFace = 1f;
        public Color colorFaceNormal = Color.white;
        public Color colorFaceHover = Color.white;
        public Color colorFacePressed = Color.white;
        public Color colorFaceDisabled = Color.white;

        [Header("Text")]
        public TMP_FontAsset font;
        /// <summary>
        /// fontSize has no initializer, so a newly created asset starts at 0. alignment likewise
        /// starts at the enum's zero value.
        /// </summary>
        public float fontSize;
        public float lineSpacing = 0f;
        public float characterSpacing = 0f;
        public Color colorTextNormal = Color.black;
        public Color colorTextHover = Color.gray;
        public Color colorTextPressed = Color.white;
        public Color colorTextDisabled = Color.gray;
        public TextAlignmentOptions alignment;

        [Header("Gradient")]
        public CoreUIGradient.Type gradientType = CoreUIGradient.Type.None;
        public CoreUIGradient.Blend blendMode = CoreUIGradient.Blend.Multiply;
        /// <summary>
        /// Range only limits the inspector slider. Values assigned from code are not clamped to
        /// -1..1 or 0.1..10.
        /// </summary>
        [Range(-1, 1)] public float offset;
        public bool modifyVertices = true;
        [Range(0.1f, 10)] public float zoom = 1f;
        /// <summary>
        /// Each asset gets its own Gradient instance from this initializer. The default runs from
        /// black at position 0 to white at position 1.
        /// </summary>
        public Gradient effectGradient = new Gradient() {
            colorKeys = new GradientColorKey[]{
                new GradientColorKey(Color.black, 0f),new GradientColorKey(Color.white, 1f)
            }
        };
    }

    /// <summary>
    /// A closed, non-generic subclass that gives CoreStyleSet a concrete field type for the
    /// string-to-button-style map.
    /// </summary>
    [Serializable]
    public class KeyedCoreStyleExtendedButton : KDictionary<string, CoreStyleExtendedButton> { }

    [Serializable]
    public class ColorData {
        public Color color;

        public ColorData(Color color) {
            this.color = color;
        }
    }

    //----------------------
// colors

    [CreateAssetMenuAttribute(fileName = "ColorStyle", menuName = "Style Assets/Component/Color/Color Style", order = 1)]
    public class CoreStyleColor : ScriptableObject, ICoreStyle {
        /// <summary>
        /// Id is an auto-property without a field-targeted SerializeField, so unlike the public
        /// fields below, Unity does not save it with the asset.
        /// </summary>
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() { return null; }

        public Color color;

        public void ApplyJson(LightJson.JsonObject jsonObject) { }
    }

    [Serializable]
    public class KeyedCoreStyleColor : KDictionary<string, CoreStyleColor> { }

    public class CoreStyledColor : StyledContainer, ICoreStyledRef {
        /// <summary>
        /// The field: target puts SerializeField on the property's backing field, so Unity saves
        /// the selector and shows it in the inspector. It is the key looked up in
        /// CoreStyleSet.colors.
        /// </summary>
        [field: SerializeField]
        public string Selector { get; set; } = "";

        /// <summary>
        /// When this component is the styleRef of a ComponentInfo, CoreComponentData.SetInfo copies
        /// this string into refType and Selector into refSelector.
        /// </summary>
        public string RefType {
            get { return "Color"; }
        }

        public override string GetComponentType() {
            return "Color";
        }

        /// <summary>
        /// The selector parameter is not read; the lookup always uses the serialized Selector. An
        /// unknown key makes GetColorStyle return null and nothing changes. An Image takes priority
        /// over text: a GameObject with both gets only its Image recolored, and the TextMeshProUGUI
        /// is tried only when no Image is present.
        /// </summary>
        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            CoreStyleColor style = styleSet.GetColorStyle(Selector);
            if (style == null)
                return;

            Color color = style.color;
            if (ApplyToImage(color))
                return;

            ApplyToText(color);
        }

        /// <summary>
        /// Returns whether an Image was found so that ApplyStyle can stop there. Unity's overloaded
        /// == also treats a destroyed component as null.
        /// </summary>
        private bool ApplyToImage(Color color) {
            Image image = GetComponent<Image>();
            if (image == null)
                return false;

            image.color = color;
            return true;
        }

        /// <summary>
        /// The TextMeshProUGUI counterpart of ApplyToImage. With neither component present, the
        /// color is dropped without any message.
        /// </summary>
        private bool ApplyToText(Color color) {
            TextMeshProUGUI tmp = GetComponent<TextMeshProUGUI>();
            if (tmp == null)
                return false;

            tmp.color = color;
            return true;
        }
    }

    //----------------------
    // common

    [Serializable]
    public class CommonComponentData : CoreComponentData {
        /// <summary>
        /// SetInfo fills only the inherited reference fields, so assigning id afterwards does not
        /// interact with it.
        /// </summary>
        public CommonComponentData(string id, ComponentInfo info) {
            SetInfo(info);
            this.id = id;
        }

        public string id;
    }

    /// <summary>
    /// Base class for component snapshots. It holds a style reference and a prefab reference taken
    /// from a ComponentInfo, next to whatever values the subclass copies.
    /// </summary>
    public class CoreComponentData {
        public bool isPartOfPrefab = false;

        public ICoreStylePrefabRef prefabRef = null;
        public string prefabRefId = null;
        public string prefabName = null;

        /// <summary>
        /// Each half copies only when its reference is non-null. Without a styleRef, refType,
        /// refSelector and refId stay empty strings; without a prefabRef, the three prefab fields
        /// stay null. prefabRefId and prefabName are read from info itself, not from the prefabRef
        /// object. Calling this twice with different info can leave a mix of values from both
        /// calls.
        /// </summary>
        public void SetInfo(ComponentInfo info) {
            if (info.styleRef != null) {
                this.refType = info.styleRef.RefType;
                this.refSelector = info.styleRef.Selector;
                this.refId = info.styleRef.Id;
            }

            if (info.prefabRef != null) {
                this.prefabRef = info.prefabRef;
                this.prefabRefId = info.prefabRefId;
                this.prefabName = info.prefabName;
            }
        }

        [Header("Style Ref")]
        public string refType = "";
        public string refSelector = "";
        public string refId = "";
    }

    //----------------------
    // text

    [CreateAssetMenu(fileName = "FontStyle", menuName = "Style Assets/Component/Text/Font Style", order = 1)]
    public class CoreStyleFont : ScriptableObject, ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        /// <summary>
        /// These match FontData's fields except for the text string, so a captured FontData can be
        /// compared field by field with a font style.
        /// </summary>
        public TMP_FontAsset font;
        public float fontSize;
        public FontStyles fontStyle;
        public Color color;
        public float lineSpacing;
        public float characterSpacing;
        public TextAlignmentOptions alignment;

        public void ApplyJson(LightJson.JsonObject jsonObject) { }
    }

    [Serializable]
    public class KeyedCoreStyleFont : KDictionary<string, CoreStyleFont> { }

    [Serializable]
    public class FontData : CoreComponentData {
        /// <summary>
        /// Takes a one-time copy of the TextMeshProUGUI's content and settings. The font asset is
        /// kept by reference, and later edits to the text component are not reflected here.
        /// </summary>
        public FontData(TextMeshProUGUI text, ComponentInfo info) {
            SetInfo(info);

            this.text = text.text;
            this.font = text.font;
            this.fontSize = text.fontSize;
            this.fontStyle = text.fontStyle;
            this.color = text.color;
            this.lineSpacing = text.lineSpacing;
            this.characterSpacing = text.characterSpacing;
            this.alignment = text.alignment;
        }

        public string text;
        public TMP_FontAsset font;
        public float fontSize;
        public FontStyles fontStyle;
        public Color color;
        public float lineSpacing;
        public float characterSpacing;
        public TextAlignmentOptions alignment;
    }

    //----------------------
// gradient

    public class CoreStyledGradient : StyledContainer {
        [field: SerializeField]
        public string Selector { get; set; } = "";

        public override string GetComponentType() {
            return "Gradient";
        }

        public string RefType {
            get { return "Image"; }
        }

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
        }
    }

    /// <summary>
    /// A plain class rather than a ScriptableObject, so there is no asset menu entry and instances
    /// are created with new. Its fields repeat the Gradient block of CoreStyleExtendedButton.
    /// </summary>
    public class CoreStyleGradient : ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public void ApplyJson(LightJson.JsonObject jsonObject) { }

        public CoreUIGradient.Type gradientType = CoreUIGradient.Type.None;
        public CoreUIGradient.Blend blendMode = CoreUIGradient.Blend.Multiply;
        [Range(-1, 1)] public float offset;
        public bool modifyVertices = true;
        [Range(0.1f, 10)] public float zoom = 1f;
        public Gradient effectGradient = new Gradient() {
            colorKeys = new GradientColorKey[]{
                new GradientColorKey(Color.black, 0f),new GradientColorKey(Color.white, 1f)
            }
        };
    }

    [Serializable]
    public class GradientData {
        /// <summary>
        /// Unlike ImageData, this keeps the Sprite and Material by reference instead of by name. It
        /// writes the sprite's name to the log whenever a sprite is set. No ComponentInfo is taken,
        /// and the class does not derive from CoreComponentData.
        /// </summary>
        public GradientData(Image image) {
            color = image.color;
            raycastTarget = image.raycastTarget;
            sprite = image.sprite;
            if (sprite != null) {
                Debug.Log("sprite " + sprite.name + "\n");
            }

            preserveAspect = image.preserveAspect;
            useSpriteMesh = image.useSpriteMesh;
            material = image.material;

            type = image.type;
            fillCenter = image.fillCenter;
            // fillMethod is stored as the enum's integer value, so restoring it needs a cast back
            // to Image.FillMethod.
            fillMethod = (int)image.fillMethod;
            fillOrigin = image.fillOrigin;
            fillAmount = image.fillAmount;
        }

        public Color color;
        public bool raycastTarget;
        public Sprite sprite;
        public bool preserveAspect;
        public bool useSpriteMesh;
        public Material material;

        public bool fillCenter;
        public int fillMethod;
        public int fillOrigin;
        public float fillAmount;
        public Image.Type type;
    }

    //----------------------
// image

    public class CoreStyledFlowImage {
    }

    [CreateAssetMenu(fileName = "FlowImage", menuName = "Style Assets/Component/Image/Flow Image", order = 1)]
    public class CoreStyleFlowImage : ScriptableObject, ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public TextMeshProUGUI text;
        public string trackCharacter;
        private TMP_CharacterInfo[] charInfo;
        public Vector3 offset;

        public void ApplyJson(LightJson.JsonObject jsonObject) { }
    }

    [Serializable]
    public class KeyedCoreStyleFlowImage : KDictionary<string, CoreStyleFlowImage> { }

    //----------------------
    // image

    [Serializable]
    public class ImageData : CoreComponentData {
        /// <summary>
        /// The sprite is stored only by name, with an empty string when the Image has none, so
        /// restoring it requires a lookup by that name. pixelsPerUnitMultiplier is captured only
        /// for Sliced images; for Simple, Tiled or Filled images it keeps its initializer value of
        /// 1.
        /// </summary>
        public ImageData(Image image, ComponentInfo info) {
            SetInfo(info);

            color = image.color;
            raycastTarget = image.raycastTarget;
            spriteName = image.sprite != null ? image.sprite.name : "";
            preserveAspect = image.preserveAspect;
            useSpriteMesh = image.useSpriteMesh;

            type = image.type;
            fillCenter = image.fillCenter;
            fillMethod = (int)image.fillMethod;
            fillOrigin = image.fillOrigin;
            fillAmount = image.fillAmount;

            if (image.type == Image.Type.Sliced) {
                pixelsPerUnitMultiplier = image.pixelsPerUnitMultiplier;
            }
        }

        public Color color;
        public bool raycastTarget;
        public string spriteName;
        public bool preserveAspect;
        public bool useSpriteMesh;
        /// <summary>
        /// These initializers apply whenever an instance is built without this constructor, for
        /// example by a deserializer. The constructor overwrites them.
        /// </summary>
        public bool fillCenter = true;
        public int fillMethod;
        public int fillOrigin;
        public float fillAmount;
        public float pixelsPerUnitMultiplier = 1f;
        public Image.Type type;
    }

    //not ICoreStyledRef, because we don't have styles for images, just a way to change
    //them on command -- think hidden items etc.
    public class ImageSetImage : StyledContainer {
        /// <summary>
        /// The key passed to CoreImageProvider.GetResource in ApplyContent.
        /// </summary>
        public string selector;

        public override string GetComponentType() {
            return "ImageSetImage";
        }

        /// <summary>
        /// Requires an Image on the same GameObject. For an unknown selector, the provider logs an
        /// error and returns null, so the Image's sprite is cleared. A resource that is not a
        /// Sprite also becomes null through the as cast.
        /// </summary>
        public void ApplyContent(CoreImageProvider imageProvider) {
            gameObject.GetComponent<Image>().sprite = imageProvider.GetResource(selector) as Sprite;
        }

        /// <summary>
        /// Wraps the processed texture in a new Sprite that covers the whole texture with a
        /// centered pivot. For example, a 640x480 texture gives Rect(0, 0, 640, 480) and pivot
        /// (0.5, 0.5). The fit is then re-run so the rect follows the new sprite's proportions.
        /// Each call creates another Sprite object.
        /// </summary>
        public void ApplyImageOverride(Downloadable.DownloadableImageFile troImageOverride,
            ImageFitterOptions fitterOptions) {
            Image img = gameObject.GetComponent<Image>();
               
            Texture2D tex = troImageOverride.ProcessedData;

            img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            ApplyImageFit(fitterOptions);
        }

        /// <summary>
        /// Only the four listed options are handled; any other value leaves the Image as it is. The
        /// Image check uses Unity's bool conversion, so a missing or destroyed Image returns early.
        /// </summary>
        public void ApplyImageFit(ImageFitterOptions fitterOptions) {
            Image img = gameObject.GetComponent<Image>();
            if (!img)
                return;
            
            switch (fitterOptions.FittingOption)
            {
                //this is essentially "ScaleToFit" where both the width and height are adjusted independent of one another.
                case ImageFitterOptions.FittingOptions.StretchToFit:
                    ApplyStretchToFit(img);
                    break;
                //This option ensures that images are scaled to fit within a defined size based on the component's native size inside its rect transform.
                case ImageFitterOptions.FittingOptions.ScaleToFit:
                    ApplyScaleToFit(img, fitterOptions);
                    break;
                //This mode is used for non-resizable use cases. The img is rendered at its native size. If a size is defined in the inspector panel, this will be ignored. In this case, it's the full width and height that are used.
                case ImageFitterOptions.FittingOptions.Unbounded:
                    ApplyUnbounded(img);
                    break;
                //Allow a user-specified size. Useful when you want specific values for the img height or width independent of anything else. This still supports the "preserveAspect" bool as well.
                case ImageFitterOptions.FittingOptions.FixedSize:
                    ApplyFixedSize(img, fitterOptions);
                    break;
            }
        }

        /// <summary>
        /// With preserveAspect off, the Image fills the rect on both axes and may distort the
        /// sprite.
        /// </summary>
        private void ApplyStretchToFit(Image img)
        {
            img.preserveAspect = false;
        }
        
        /// <summary>
        /// ScaleToFitOption values other than the three cases leave the Image unchanged.
        /// </summary>
        private void ApplyScaleToFit(Image img, ImageFitterOptions fittingOptions)
        {
            switch (fittingOptions.ScaleToFitOption)
            {
                //Takes the smallest value, whether that be height or width. This ensures that the image is completely visible, but it may not fill the whole area.
                case ImageFitterOptions.ScaleToFitOptions.BestFit:
                    //we're just scaling the whole thing. Since we want the img to fit in the "best fit manner", we keep preserveAspect on.
                    img.preserveAspect = true;
                    break;
                //Wants to ensure that the image is sized used the height from the component as the constraint. If the height is larger than the width, (whether through the aspect ratio or actual numbers) the width will be the constraint.
                case ImageFitterOptions.ScaleToFitOptions.PreferHeight:
                    //we're taking control over how height and width are determined, therefore we need to disable preserveAspect.
                    img.preserveAspect = false;
                    ScaleToHeight(img);
                    break;
                //Wants to ensure that the image is sized used the width from the component as the constraint. If the width is larger than the height, (whether through the aspect ratio or actual numbers) the height will be the constraint.
                case ImageFitterOptions.ScaleToFitOptions.PreferWidth:
                    //we're taking control over how height and width are determined, therefore we need to disable preserveAspect.
                    img.preserveAspect = false;
                    ScaleToWidth(img);
                    break;
            }
        }
        
        /// <summary>
        /// SetNativeSize replaces any sizeDelta set earlier, so the fitting options do not combine.
        /// </summary>
        private void ApplyUnbounded(Image img)
        {
            //we're just going to ignore the component into and native size.
            img.SetNativeSize();
        }
        
        /// <summary>
        /// sizeDelta equals the rendered size only when anchorMin equals anchorMax. With stretched
        /// anchors, these values are added to the size of the anchored area instead.
        /// </summary>
        private void ApplyFixedSize(Image img, ImageFitterOptions fittingOptions)
        {
            img.preserveAspect = false;
            
            //we're setting the height and width according to options
            img.rectTransform.sizeDelta = new Vector2((float)fittingOptions.ImageWidth, (float)fittingOptions.ImageHeight);
        }

        /// <summary>
        /// Keeps the current width and derives the height from the sprite's aspect ratio.
        /// pixelsPerUnit cancels out, so height = width × spriteHeight / spriteWidth. Example: a
        /// 200x100 px sprite at width 300 gives 300 × 100 / 200 = 150. Used by PreferWidth, and it
        /// needs img.sprite to be set.
        /// </summary>
        private void ScaleToWidth(Image img)
        {
            img.rectTransform.sizeDelta = new Vector2(img.rectTransform.sizeDelta.x, (
                (img.sprite.rect.height / img.sprite.pixelsPerUnit) *
                (img.rectTransform.sizeDelta.x / (img.sprite.rect.width / img.sprite.pixelsPerUnit))));
        }
        
        /// <summary>
        /// The mirror of ScaleToWidth, used by PreferHeight: it keeps the height and sets width =
        /// height × spriteWidth / spriteHeight. Example: a 200x100 px sprite at height 50 gives a
        /// width of 100.
        /// </summary>
        private void ScaleToHeight(Image img)
        {
            img.rectTransform.sizeDelta = new Vector2((
                (img.sprite.rect.width / img.sprite.pixelsPerUnit) *
                (img.rectTransform.sizeDelta.y / (img.sprite.rect.height / img.sprite.pixelsPerUnit))), img.rectTransform.sizeDelta.y);
        }
    }

    [CreateAssetMenu(fileName = "SimpleImage", menuName = "Style Assets/Component/Image/Simple Image", order = 1)]
    public class CoreStyleImage : ScriptableObject, ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public void ApplyJson(LightJson.JsonObject jsonObject) { }

        public Sprite sprite;
        /// <summary>
        /// Defaults to white, so a new simple image style shows the sprite without tinting.
        /// </summary>
        public Color color = Color.white;
    }

    [Serializable]
    public class KeyedCoreStyleImage : KDictionary<string, CoreStyleImage> { }

    //----------------------
    // sliced-image

    [CreateAssetMenu(fileName = "SlicedImage", menuName = "Style Assets/Component/Image/Sliced Image", order = 1)]
    public class CoreStyleSlicedImage : ScriptableObject, ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public void ApplyJson(LightJson.JsonObject jsonObject) { }

        public Sprite sprite;
        /// <summary>
        /// New sliced styles default to a Sliced type with a filled center and a 1x pixel-per-unit
        /// multiplier.
        /// </summary>
        public Image.Type type = Image.Type.Sliced;
        public bool fillCenter = true;
        public float pixelsPerUnitMultiplier = 1f;
    }

    [Serializable]
    public class KeyedCoreStyleSlicedImage : KDictionary<string, CoreStyleSlicedImage> { }

    //------------
    // Viewport
    //------------

    [Serializable]
    public class ViewportData : CoreComponentData {
        /// <summary>
        /// Records only the anchors. Position, size and pivot of the RectTransform are not
        /// captured.
        /// </summary>
        public ViewportData(RectTransform target, ComponentInfo info) {
            SetInfo(info);
            min = target.anchorMin;
            max = target.anchorMax;
        }

        public Vector2 min;
        public Vector2 max;
    }

    //----------------------
    // prefab

    public class CoreStyledPrefab : StyledContainer, ICoreStylePrefabRef {
        /// <summary>
        /// Serialized through its backing field, like the Selector properties in this file.
        /// </summary>
        [field: SerializeField]
        public string PrefabName { get; set; }
    }

    //----------------------
    // prefab

    public class PrefabSerializeThis : StyledContainer {
    }

    //----------------------
    // rect transform

    [Serializable]
    public class RectTransformData {
        /// <summary>
        /// Has no ComponentInfo and no base class, so it carries no style or prefab references.
        /// rotation is stored as local Euler angles in degrees rather than as a quaternion.
        /// </summary>
        public RectTransformData(RectTransform rectTransform) {
            anchoredPosition = rectTransform.anchoredPosition;
            localScale = rectTransform.localScale;
            sizeDelta = rectTransform.sizeDelta;
            anchorMin = rectTransform.anchorMin;
            anchorMax = rectTransform.anchorMax;
            pivot = rectTransform.pivot;
            rotation = rectTransform.localEulerAngles;
        }

        public Vector2 anchoredPosition;
        public Vector3 localScale;

        public Vector2 sizeDelta;

        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;

        public Vector3 rotation;
    }

    //----------------------
    // screen

    public class StyledScreen : StyledContainer {
        /// <summary>
        /// Overrides GetContainerType, where the other styled classes here override
        /// GetComponentType.
        /// </summary>
        public override string GetContainerType() {
            return "StyledScreen";
        }

        public bool incorrectAnswerScreen;
        public bool autoAdvance;
        /// <summary>
        /// New screens default to a delay value of 3.
        /// </summary>
        public float autoAdvanceDelay = 3f;

        [Header("Wait for task before auto advance?")]
        public bool waitForTask;

        public string waitForTaskSequenceId = "";
    }

    [Serializable]
    public class StyledScreenData : CoreComponentData {
        /// <summary>
        /// Copies the screen's serialized settings once, taking id from the screen's Id. Later
        /// changes to the StyledScreen are not reflected.
        /// </summary>
        public StyledScreenData(StyledScreen screen, ComponentInfo info) {
            SetInfo(info);

            this.id = screen.Id;
            this.autoAdvance = screen.autoAdvance;
            this.autoAdvanceDelay = screen.autoAdvanceDelay;
            this.incorrectAnswerScreen = screen.incorrectAnswerScreen;
            this.waitForTask = screen.waitForTask;
            this.waitForTaskSequenceId = screen.waitForTaskSequenceId;
        }

        public string id;
        public bool incorrectAnswerScreen;
        public bool autoAdvance;
        public bool waitForTask;
        public float autoAdvanceDelay = 3f;
        public string waitForTaskSequenceId = "";
    }

    //----------------------
// size

    public class CoreStyleSize : ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public void ApplyJson(LightJson.JsonObject jsonObject) { }

        public Vector3 size;
    }

    //----------------------
// text

    public class CoreStyledTextValue : StyledContainer {
        [field: SerializeField]
        public string Selector { get; set; } = "";

        public override string GetComponentType() {
            return "TextValue";
        }

        /// <summary>
        /// Lookup order: GetText(Selector) first. Any non-null string wins, including an empty one,
        /// which clears the text. Otherwise the resource for the same selector is tried as a
        /// CoreStyleTextValue. If neither yields a value, the text stays unchanged. The method is
        /// virtual so subclasses can change this order.
        /// </summary>
        public virtual void ApplyContent(CoreTextValueProvider textValueProvider) {
            TextMeshProUGUI tmp = GetComponent<TextMeshProUGUI>();
            if (tmp == null)
                return;

            string text = textValueProvider.GetText(Selector);
            if (text != null) {
                tmp.text = text;
            } else {
                CoreStyleTextValue textValue = textValueProvider.GetResource(Selector) as CoreStyleTextValue;
                if (textValue != null)
                    tmp.text = textValue.text;
            }
        }
    }

    public class CoreStyledTextValueByIndex : StyledContainer {
        [field: SerializeField]
        public int Selector { get; set; }

        public override string GetComponentType() {
            return "TextValueByIndex";
        }
        /// <summary>
        /// Replaced on each ApplyContent call when a configuration exists; otherwise it keeps the
        /// previous list.
        /// </summary>
        private System.Collections.Generic.List<string> configOptions = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The text is set only when BatteryManager has a CoreTutorialConfigurationOptions;
        /// otherwise it stays unchanged. Selector is a zero-based index into
        /// ReturnConfigStringList, so Selector 2 picks the third string. An index outside the list
        /// makes List&lt;T&gt; throw ArgumentOutOfRangeException.
        /// </summary>
        public virtual void ApplyContent(CoreTextValueProvider textValueProvider) {
            TextMeshProUGUI tmp = GetComponent<TextMeshProUGUI>();
            if (tmp == null)
                return;

            CoreTutorial.CoreTutorialConfigurationOptions configInfoObject = null;
            if (BatteryManager.HasConfiguration<CoreTutorial.CoreTutorialConfigurationOptions>())
            {
                configInfoObject = BatteryManager.GetConfiguration<CoreTutorial.CoreTutorialConfigurationOptions>();
                configOptions = configInfoObject.ReturnConfigStringList();
            }    
            if (configInfoObject != null)
            {
                tmp.text = configOptions[Selector];
            }
        }
    }

    [CreateAssetMenu(fileName = "TextValue", menuName = "Style Assets/Component/Text/Text Value", order = 1)]
    public class CoreStyleTextValue : ScriptableObject, ICoreStyle {
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public string text;

        public void ApplyJson(LightJson.JsonObject jsonObject) { }
    }

    [Serializable]
    public class KeyedCoreStyleTextValue : KDictionary<string, CoreStyleTextValue> { }

    [CreateAssetMenu(fileName = "TextValueByIndex", menuName = "Style Assets/Component/Text/Text Value By Index", order = 1)]
    public class CoreStyleTextValueByIndex : ScriptableObject, ICoreStyle {
        public string Id { get; set; }
        public int index { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public string text;

        public void ApplyJson(LightJson.JsonObject jsonObject) { }
    }

    [Serializable]
    public class KeyedCoreStyleTextValueByIndex : KDictionary<string, CoreStyleTextValueByIndex> { }

    public class TextValueOverride : StyledContainer {
        public override string GetComponentType() {
            return "TextValueOverride";
        }
    }

    //----------------------
    // styles

    [CreateAssetMenu(fileName = "StyleSet", menuName = "Style Assets/Resource/Style Set", order = 1)]
    public class CoreStyleSet : ScriptableObject {
        [KDictionary.Split(30f, 70f)]
        public KeyedCoreStyleFont fonts;

        [KDictionary.Split(30f, 70f)]
        public KeyedCoreStyleExtendedButton buttons;

        [KDictionary.Split(30f, 70f)]
        public KeyedStyleShapedButton shapedButtons;

        [KDictionary.Split(30f, 70f)]
        public KeyedCoreStyleImage simpleImages;

        [KDictionary.Split(30f, 70f)]
        public KeyedCoreStyleSlicedImage slicedImages;

        [KDictionary.Split(30f, 70f)]
        public KeyedCoreStyleColor colors;

        [KDictionary.Split(30f, 70f)]
        public KeyedStyleBoxShape boxShapes;

        /// <summary>
        /// Each getter returns null for an unknown key, so callers such as
        /// CoreStyledColor.ApplyStyle must null-check. The ContainsKey-then-indexer getters perform
        /// two lookups, while the TryGetValue getters perform one.
        /// </summary>
        public CoreStyleFont GetFontStyle(string key) {
            if (!fonts.ContainsKey(key)) {
                return null;
            }

            return fonts[key];
        }

        public CoreStyleExtendedButton GetButtonStyle(string key) {
            if (!buttons.ContainsKey(key)) {
                return null;
            }

            return buttons[key];
        }

        /// <summary>
        /// Uses a single TryGetValue lookup with the same null-on-miss rule as the other getters.
        /// </summary>
        public StyleShapedButton GetShapedButtonStyle(string key) {
            if (shapedButtons.TryGetValue(key, out StyleShapedButton value)) {
                return value;
            }

            return null;
        }

        public CoreStyleImage GetSimpleImageStyle(string key) {
            if (!simpleImages.ContainsKey(key)) {
                return null;
            }

            return simpleImages[key];
        }

        public CoreStyleSlicedImage GetSlicedImageStyle(string key) {
            if (!slicedImages.ContainsKey(key)) {
                return null;
            }

            return slicedImages[key];
        }

        public CoreStyleColor GetColorStyle(string key) {
            if (colors.TryGetValue(key, out CoreStyleColor value)) {
                return value;
            }

            return null;
        }

        public StyleBoxShape GetBoxShapeStyle(string key) {
            if (boxShapes.TryGetValue(key, out StyleBoxShape value)) {
                return value;
            }

            return null;
        }
    }

    //----------------------
    // Resource providers
    //----------------------

    public interface ICoreStyle {
        /// <summary>
        /// Uses default interface members: ToJson returns null and ApplyJson does nothing unless an
        /// implementer supplies its own. Every implementing class in this file declares its own
        /// public versions, and defaults are reachable only through an ICoreStyle reference.
        /// </summary>
        public string Id { get; set; }

        public LightJson.JsonObject ToJson() {
            return null;
        }

        public void ApplyJson(LightJson.JsonObject jsonObject) { }
    }

    /// <summary>
    /// A serializable key/value pair. Unity's serializer does not handle Dictionary, so the audio
    /// and image providers keep lists of these and search them in order.
    /// </summary>
    [Serializable]
    public class KVPDictionaryForSOs<TKey, TValue> {
        public KVPDictionaryForSOs(TKey key, TValue value) {
            this.key = key;
            this.value = value;
        }

        public TKey key;
        public TValue value;
    }

    //----------------------
    // AUDIO
    //----------------------

    [CreateAssetMenu(fileName = "AudioProvider", menuName = "Style Assets/Resource/Audio Provider", order = 1)]
    public class CoreAudioProvider : ScriptableObject, ICoreResourceProvider {
        public List<KVPDictionaryForSOs<string, AudioClip>> clips =
            new List<KVPDictionaryForSOs<string, AudioClip>>();

        /// <summary>
        /// A matching key whose clip is null counts as a miss, so it logs the same error as an
        /// unknown id.
        /// </summary>
        public object GetResource(string id) {
            AudioClip res = FindAudioClip(id);
            if (res != null) {
                return res;
            }

            Debug.LogError($"CoreAudioProvider.GetResource: No audio clip found for id: {id}");
            return null;
        }

        private AudioClip FindAudioClip(string id) {
            // A linear scan where the first matching key wins, so a later duplicate key is never
            // returned.
            foreach (KVPDictionaryForSOs<string, AudioClip> kvp in clips) {
                if (kvp.key == id) {
                    return kvp.value;
                }
            }

            return null;
        }
    }

    //----------------------
    // IMAGES
    //----------------------

    [CreateAssetMenu(fileName = "ImageProvider", menuName = "Style Assets/Resource/Image Provider", order = 1)]
    public class CoreImageProvider : ScriptableObject, ICoreResourceProvider {
        /// <summary>
        /// HideInInspector hides the list in the default inspector, but Unity still serializes it.
        /// </summary>
        [HideInInspector]
        public List<KVPDictionaryForSOs<string, Sprite>> images = new List<KVPDictionaryForSOs<string, Sprite>>();

        public object GetResource(string id) {
            Sprite res = FindSprite(id);
            if (res != null) {
                return res;
            }

            Debug.LogError($"CorePrefabProvider.GetResource: No image found for id: {id}");
            return null;
        }

        /// <summary>
        /// Scans the list in order and returns the first match. A key with a null sprite counts as
        /// a miss in GetResource.
        /// </summary>
        private Sprite FindSprite(string id) {
            foreach (KVPDictionaryForSOs<string, Sprite> kvp in images) {
                if (kvp.key == id) {
                    return kvp.value;
                }
            }

            return null;
        }
    }

    //----------------------
    // PREFABS
    //----------------------

    [CreateAssetMenu(fileName = "PrefabProvider", menuName = "Style Assets/Resource/Prefab Provider", order = 1)]
    public class CorePrefabProvider : ScriptableObject, ICoreResourceProvider {
        /// <summary>
        /// A miss logs the id together with the number of entries, then returns null.
        /// </summary>
        public object GetResource(string id) {
            if (prefabs.TryGetValue(id, out GameObject val)) {
                return val;
            }

            Debug.LogError($"CorePrefabProvider.GetResource: No prefab found for id: {id}, count: {prefabs.Count}\n");
            return null;
        }

        [KDictionary.Split(30f, 70f)]
        public KeyedTutorialPrefabs prefabs;

        [Serializable]
        public class KeyedTutorialPrefabs : KDictionary<string, GameObject> {
        }
    }

    //----------------------
    // TEXT VALUES
    //----------------------

    [CreateAssetMenu(fileName = "TextValueProvider", menuName = "Style Assets/Resource/Text Value Provider", order = 1)]
    [Serializable]
    public class CoreProviderScriptableObject : ScriptableObject, ICoreResourceProvider {
        /// <summary>
        /// The base implementation returns null for every id. Subclasses override it to supply
        /// their own resources.
        /// </summary>
        public virtual object GetResource(string id) {
            return null;
        }
    }
}
