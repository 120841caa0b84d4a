/*
 * Skinners that copy a style from the current skin onto a skinnable's parts. Each ApplySkin calls
 * base.ApplySkin first and then looks the style up by the skinnable's Selector. The outline and
 * raw image skinners call GetSkin(owner) instead, write onto the skinnable's own fields and set an
 * overridden flag. skin is read with ?., so a missing skin yields a null style and the skinner
 * returns without changes. GeneralResponseButtonSkinner keeps its style so that RecolorForState
 * can run on later state changes. SkinnableAudioFeedback applies its skinner once, in Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    /// <summary>
    /// The plain skinners: each fetches its style from the current skin by the skinnable's
    /// selector and copies it onto the skinnable's parts. A missing style or part leaves it as it
    /// is.
    /// </summary>
    public class GeneralImageSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            // A style of any type other than ImageStyle counts as missing.
            var imageStyle = skin?.GetImageStyle(skinnable.Selector) as ImageStyle;
            var image = (skinnable as SkinnableImage)?.Image;
            SkinImage(image, imageStyle);
        }

        /// <summary>
        /// Shared with GeneralStandardFeedbackImageSkinner. Sprite and material are copied as they
        /// are, so a style without a sprite clears the image's sprite.
        /// </summary>
        internal static void SkinImage(Image image, ImageStyle imageStyle)
        {
            if (image == null || imageStyle == null)
                return;

            image.sprite = imageStyle.sprite;
            image.type = imageStyle.type;
            image.color = imageStyle.color;
            image.preserveAspect = imageStyle.keepAspectRatio;
            image.material = imageStyle.material;
            image.pixelsPerUnitMultiplier = imageStyle.pixelsPerUnitMultiplier;
        }
    }

    /// <summary>
    /// Same image style lookup as GeneralImageSkinner, applied to the image of a
    /// SkinnableStandardImageFeedback.
    /// </summary>
    public class GeneralStandardFeedbackImageSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            var imageStyle = skin?.GetImageStyle(skinnable.Selector) as ImageStyle;
            GeneralImageSkinner.SkinImage((skinnable as SkinnableStandardImageFeedback)?.Image, imageStyle);
        }
    }

    /// <summary>
    /// Colours the Graphic (an Image or a text) on the skinnable's Color object.
    /// </summary>
    public class GeneralColorSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            var colorStyle = skin?.GetColorStyle(skinnable.Selector) as ColorStyle;
            // Color is the object that carries the Graphic, not a colour value.
            var target = (skinnable as ISkinnableGeneralColor)?.Color;
            if (colorStyle == null || target == null)
                return;

            // An object without a Graphic component is left unchanged.
            if (target.TryGetComponent(out Graphic graphic))
                graphic.color = colorStyle.color;
        }
    }

    /// <summary>
    /// Legacy Text takes the font style's size, colour and line spacing.
    /// </summary>
    public class GeneralTextSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            // Legacy Text is styled from a TextMeshProStyle; only its size, best-fit and colour
            // fields are used.
            var textStyle = skin?.GetFontStyle(skinnable.Selector) as TextMeshProStyle;
            var text = (skinnable as SkinnableText)?.Text;
            if (textStyle == null || text == null)
                return;

            // Legacy Text sizes are whole numbers, so 23.6 becomes 24. The best-fit minimum and
            // maximum sizes are rounded the same way.
            text.fontSize = Mathf.RoundToInt(textStyle.fontSize);
            text.resizeTextMinSize = Mathf.RoundToInt(textStyle.fontSizeMin);
            text.resizeTextMaxSize = Mathf.RoundToInt(textStyle.fontSizeMax);
            // useAutoSize maps onto best fit, which then keeps the size between the two rounded
            // limits.
            text.resizeTextForBestFit = textStyle.useAutoSize;
            text.color = textStyle.vertexColor;
        }
    }

    public class GeneralImageGradientSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            // Both the style and an ISkinnableImageGradient are needed. After that, each part is
            // skinned only if it is present.
            var style = skin?.GetImageGradientStyle(skinnable.Selector) as ImageGradientStyle;
            var gradientSkinnable = skinnable as ISkinnableImageGradient;
            if (style == null || gradientSkinnable == null)
                return;

            if (gradientSkinnable.GradientImage != null)
            {
                // The sprite is replaced only when the style has one, unlike in SkinImage; the
                // colour is always replaced.
                if (style.sprite != null)
                    gradientSkinnable.GradientImage.sprite = style.sprite;
                gradientSkinnable.GradientImage.color = style.color;
            }

            // SkinGradient checks for a null gradient itself; the other four settings need the
            // check below.
            SkinGradient(gradientSkinnable.UIGradient, style.gradientType, style.effectGradient);
            if (gradientSkinnable.UIGradient != null)
            {
                gradientSkinnable.UIGradient.BlendMode = style.blendMode;
                gradientSkinnable.UIGradient.ModifyVertices = style.modifyVertices;
                gradientSkinnable.UIGradient.Offset = style.offset;
                gradientSkinnable.UIGradient.Zoom = style.zoom;
            }
        }

        /// <summary>
        /// Shared with the HUD bar and panel skinners, which pass their own gradient along with the
        /// same style's gradientType.
        /// </summary>
        internal static void SkinGradient(CoreUIGradient gradient, CoreUIGradient.Type type, Gradient effectGradient)
        {
            if (gradient == null)
                return;

            gradient.GradientType = type;
            gradient.EffectGradient = effectGradient;
        }
    }

    public class HUDBarSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            // Each bar part is optional and skinned on its own.
            var style = skin?.GetHUDBarStyle(skinnable.Selector) as HUDBarStyle;
            var bar = skinnable as ISkinnableHUDBar;
            if (style == null || bar == null)
                return;

            if (bar.Shadow != null)
                bar.Shadow.color = style.shadowColor;
            if (bar.TopBarImage != null)
            {
                // As with the gradient image, a style without topBarSprite keeps the current
                // sprite.
                if (style.topBarSprite != null)
                    bar.TopBarImage.sprite = style.topBarSprite;
                bar.TopBarImage.color = style.topBarColor;
            }
            GeneralImageGradientSkinner.SkinGradient(bar.TopBarGradient, style.gradientType, style.topBarGradient);
            if (bar.TopBarShadow != null)
            {
                bar.TopBarShadow.effectColor = style.topBarShadowColor;
                // The shadow's colour and offset are set together.
                bar.TopBarShadow.effectDistance = style.topBarShadowOffset;
            }
        }
    }

    /// <summary>
    /// A HUD bar panel takes the panel part of its HUD bar style; its mesh effects take the base
    /// and stroke colours as their inner colours.
    /// </summary>
    public class HUDBarPanelSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            // Reads the same HUD bar style type as HUDBarSkinner, under this panel's own selector.
            var style = skin?.GetHUDBarStyle(skinnable.Selector) as HUDBarStyle;
            var panel = skinnable as ISkinnableHUDBarPanel;
            if (style == null || panel == null)
                return;

            if (panel.BaseImage != null)
                panel.BaseImage.color = style.panelBaseColor;
            if (panel.BaseGarrerixButtonMeshEffect != null)
                panel.BaseGarrerixButtonMeshEffect.internalColor = style.panelBaseColor;
            if (panel.GradientImage != null)
                panel.GradientImage.color = style.panelGradientColor;
            // The halftone gradient uses the same gradientType as the top bar of the style.
            GeneralImageGradientSkinner.SkinGradient(panel.HalftoneUIGradient, style.gradientType, style.panelHalftoneGradient);
            if (panel.StrokeImage != null)
                panel.StrokeImage.color = style.panelStrokeColor;
            if (panel.StrokeGarrerixButtonMeshEffect != null)
                panel.StrokeGarrerixButtonMeshEffect.internalColor = style.panelStrokeColor;
            if (panel.TextField != null)
                panel.TextField.color = style.panelTextColor;
        }
    }

    /// <summary>
    /// Positive and negative images take the "positive-" and "negative-" feedback styles of the
    /// selector, as the audio feedback does.
    /// </summary>
    public class GeneralImageFeedbackSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            // Without a SkinnableImageFeedback nothing happens. Otherwise each of the two images
            // is skinned independently.
            var feedback = skinnable as SkinnableImageFeedback;
            if (feedback == null)
                return;

            // A selector of "default" looks up "positive-default" and "negative-default"; when one
            // is missing, only that image stays unchanged.
            SkinFeedbackImage(feedback.PositiveFeedbackImage, skin?.GetFeedbackStyle("positive-" + skinnable.Selector) as FeedbackStyle);
            SkinFeedbackImage(feedback.NegativeFeedbackImage, skin?.GetFeedbackStyle("negative-" + skinnable.Selector) as FeedbackStyle);
        }

        /// <summary>
        /// Same copy as SkinImage but from a FeedbackStyle, whose multiplier field is named
        /// pixelPerUnitMultiplier.
        /// </summary>
        private static void SkinFeedbackImage(Image image, FeedbackStyle style)
        {
            if (image == null || style == null)
                return;

            image.sprite = style.sprite;
            image.type = style.type;
            image.color = style.color;
            image.preserveAspect = style.keepAspectRatio;
            image.material = style.material;
            image.pixelsPerUnitMultiplier = style.pixelPerUnitMultiplier;
        }
    }

    /// <summary>
    /// The outline feedback is not a component: it is skinned for the behaviour that owns it (whose
    /// context holds the skin), and keeps the values for its owner to draw with.
    /// </summary>
    public class GeneralOutlineFeedbackSkinner : BaseSkinner
    {
        public void SkinOutlineFeedback(SkinnableOutlineFeedback feedback, MonoBehaviour owner)
        {
            // skin is read only after GetSkin(owner) has run for the owning behaviour.
            GetSkin(owner);
            var style = skin?.GetFeedbackStyle(feedback.Selector) as FeedbackStyle;
            if (style == null)
                return;

            feedback.sprite = style.sprite;
            feedback.type = style.type;
            feedback.color = style.color;
            feedback.keepAspectRatio = style.keepAspectRatio;
            feedback.material = style.material;
            feedback.pixelPerUnitMultiplier = style.pixelPerUnitMultiplier;
            // The flag is set only once a style was found, so without a style the owner keeps its
            // own values.
            feedback.FeedbackOutlineOverridenBySkin = true;
        }
    }

    /// <summary>Like the outline feedback: a raw image resource skinned for its owner.</summary>
    public class GeneralRawImageResourceSkinner : BaseSkinner
    {
        public void SkinRawImageResource(SkinnableRawImageResource resource, MonoBehaviour owner)
        {
            // Same pattern as the outline feedback. Values are copied only when an image style
            // exists, and the flag is set with them.
            GetSkin(owner);
            var style = skin?.GetImageStyle(resource.Selector) as ImageStyle;
            if (style == null)
                return;

            resource.texture = style.texture;
            resource.color = style.color;
            resource.material = style.material;
            resource.ImageResourceOverridenBySkin = true;
        }
    }

    /// <summary>The highlight outline takes the colour style of the selector.</summary>
    public class GeneralSelectionHighlightSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            var highlight = skinnable as SkinnableSelectionHighlight;
            var style = skin?.GetColorStyle(skinnable.Selector) as ColorStyle;
            if (highlight == null || style == null)
                return;

            // The colour is stored on the skinnable for later use, and the outline is coloured now
            // when there is one.
            highlight.HighlightColor = style.color;
            highlight.ColorOverridenBySkin = true;
            if (highlight.SelectionHighlightOutline != null)
                highlight.SelectionHighlightOutline.effectColor = style.color;
        }
    }

    public class GeneralSelectionHighlightImageSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            // Only the image's colour is set; its sprite and other image settings stay.
            var image = (skinnable as SkinnableSelectionHighlightImage)?.SelectionHighlightImage;
            var style = skin?.GetColorStyle(skinnable.Selector) as ColorStyle;
            if (image == null || style == null)
                return;

            image.color = style.color;
        }
    }

    /// <summary>
    /// Skins a task's GeneralResponseButton from a button style: face sprite, label font and the
    /// active/inactive alphas once, then the face and label colours for each state it enters.
    /// </summary>
    public class GeneralResponseButtonSkinner : BaseSkinner
    {
        /// <summary>
        /// Style from the last ApplySkin. It is null after a failed lookup, which makes
        /// RecolorForState do nothing until a later ApplySkin finds a style.
        /// </summary>
        private ButtonStyle m_buttonStyle;

        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);
            var responseButton = (skinnable as ISkinnableGeneralResponseButton)?.GeneralResponseButton;
            // Stored before the button check, so a found style is kept even when the skinnable has
            // no button.
            m_buttonStyle = skin?.GetButtonStyle(skinnable.Selector) as ButtonStyle;
            if (responseButton == null || m_buttonStyle == null)
                return;

            if (responseButton.imageFace != null)
            {
                responseButton.imageFace.sprite = m_buttonStyle.baseSprite;
                responseButton.imageFace.type = m_buttonStyle.baseImageType;
                responseButton.imageFace.fillCenter = m_buttonStyle.fillCenter;
                responseButton.imageFace.pixelsPerUnitMultiplier = m_buttonStyle.fillPixelsPerUnitMultiplier;
            }

            if (responseButton.labelText != null)
            {
                // The font is replaced only when the style has one; font style, size and alignment
                // are always replaced.
                if (m_buttonStyle.fontAsset != null) responseButton.labelText.font = m_buttonStyle.fontAsset;
                responseButton.labelText.fontStyle = m_buttonStyle.fontStyle;
                responseButton.labelText.fontSize = m_buttonStyle.fontSize;
                responseButton.labelText.alignment = m_buttonStyle.textAlignment;
            }

            // Starts in Normal or Disabled depending on IsInteractable; other states come only
            // from later RecolorForState calls.
            RecolorForState(responseButton, responseButton.IsInteractable
                ? GeneralResponseButtonState.Normal
                : GeneralResponseButtonState.Disabled);
        }

        /// <summary>
        /// The face takes the end colour (t = 1) of the state's fill gradient, the label the state's
        /// text colour. Does nothing before a style was applied.
        /// </summary>
        public void RecolorForState(GeneralResponseButton responseButton, GeneralResponseButtonState state)
        {
            // With either the style or the button missing, both colours stay as they are.
            if (m_buttonStyle == null || responseButton == null)
                return;

            if (responseButton.imageFace != null)
                responseButton.imageFace.color = m_buttonStyle.fillColor.ForState(state).Evaluate(1);
            if (responseButton.labelText != null)
                responseButton.labelText.color = m_buttonStyle.textColor.ForState(state);
        }
    }

    /// <summary>The clips a feedback plays for a correct and a wrong answer.</summary>
    public class FeedbackAudioPlayer : MonoBehaviour
    {
        public AudioClip positiveFeedbackAudio;
        public AudioClip negativeFeedbackAudio;
    }

    /// <summary>Feedback sounds a skin picks, by "positive-" and "negative-" plus the selector.</summary>
    public class SkinnableAudioFeedback : MonoBehaviour, ISkinnable
    {
        /// <summary>
        /// One skinner per component, created together with it.
        /// </summary>
        private ISkinner skinner = new GeneralAudioFeedbackSkinner();

        /// <summary>
        /// Serialized and defaulting to "default"; an empty value makes Start skip skinning.
        /// </summary>
        [field: SerializeField]
        public string Selector { get; private set; } = "default";

        /// <summary>
        /// The component whose clips the skin provides; with none assigned, Start skips skinning.
        /// </summary>
        [field: SerializeField]
        public FeedbackAudioPlayer Player { get; private set; }

        /// <summary>
        /// Skinning happens once, in Start, and is skipped for an empty Selector or a missing
        /// Player.
        /// </summary>
        private void Start()
        {
            if (string.IsNullOrEmpty(Selector) || Player == null)
                return;

            skinner.ApplySkin(this);
        }
    }
}
