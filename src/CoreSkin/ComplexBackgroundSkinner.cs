/*
 * Skins a layered background from one ComplexBackgroundStyle chosen by the skinnable's selector.
 * ApplySkin refreshes the cached skin through the base class, fetches the style, then pushes it
 * onto several optional components, skipping any that are not assigned. Both images show a crop of
 * their sprite given by fractional start and end bounds in the style, and the aspect ratio
 * fitter's ratio is corrected for the shape of that crop.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class ComplexBackgroundSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            // Must run first so skin holds the current skin before it is queried.
            base.ApplySkin(skinnable);

            var complexBackgroundStyle = skin?.GetComplexBackgroundStyle(skinnable.Selector) as ComplexBackgroundStyle;
            // No skin or no style under this selector leaves every component untouched and the
            // skinned flag unset.
            if (complexBackgroundStyle == null)
            {
                return;
            }

            // Each cast yields null when the skinnable is not a complex background, and each null
            // component is skipped by its Skin method.
            var backgroundImage = (skinnable as ISkinnableComplexBackground)?.BackgroundImage;
            var coreUiGradient = (skinnable as ISkinnableComplexBackground)?.UIGradient;
            var aspectRatioFitter = (skinnable as ISkinnableComplexBackground)?.Fitter;
            var canvasGroup = (skinnable as ISkinnableComplexBackground)?.CanvasGroup;
            var overlay = (skinnable as ISkinnableComplexBackground)?.Overlay;
            var blurImage = (skinnable as ISkinnableComplexBackground)?.BlurImage;

            SkinBackgroundImage(backgroundImage, complexBackgroundStyle.sprite, complexBackgroundStyle);
            SkinCoreUIGradient(coreUiGradient, complexBackgroundStyle.effectGradient, complexBackgroundStyle);
            SkinAspectRatioFitter(aspectRatioFitter, complexBackgroundStyle);
            SkinCanvasGroup(canvasGroup, complexBackgroundStyle);
            SkinOverlay(overlay, complexBackgroundStyle);
            // The blur image reuses the main image settings with its own sprite; the next line
            // then marks the skinnable as skinned once every component has been handled.
            SkinBlurImage(blurImage, complexBackgroundStyle.blurSprite, complexBackgroundStyle);
            (skinnable as ISkinnableComplexBackground).SetIsSkinnedFlag(true);
        }

        private void SkinBackgroundImage(Image backgroundImage, Sprite sprite, ComplexBackgroundStyle style)
        {
            if (backgroundImage == null)
            {
                return;
            }

            // A new cropped sprite is built on every apply rather than reusing the style's sprite.
            backgroundImage.sprite = GetCroppedSprite(sprite, style);
            backgroundImage.type = style.imageType;
            backgroundImage.color = style.spriteColor;
            backgroundImage.preserveAspect = style.keepAspectRatio;
            backgroundImage.pixelsPerUnitMultiplier = style.pixelsPerUnitMultiplier;
            backgroundImage.material = style.material;
        }

        private void SkinBlurImage(Image image, Sprite sprite, ComplexBackgroundStyle style)
        {
            if (image == null)
            {
                return;
            }

            SkinBackgroundImage(image, sprite, style);
            // Overrides only the alpha that SkinBackgroundImage just set from spriteColor, so it
            // must follow that call; with spriteColor (1, 0.5, 0.5, 1) and blurAmount 0.3 the
            // image ends at (1, 0.5, 0.5, 0.3).
            image.color = new Color(image.color.r, image.color.g, image.color.b, style.blurAmount);
        }

        /// <summary>
        /// Treats xStart, xEnd, yStart and yEnd as fractions of the sprite's own rect, offset from
        /// its corner: for a 200x100 sprite at (0,0) with x from 0.25 to 0.75 and y from 0 to 1,
        /// the new rect is (50, 0, 100, 100). Pivot and pixels per unit are copied from the source,
        /// and the sprite must be non-null since its rect is read.
        /// </summary>
        private Sprite GetCroppedSprite(Sprite sprite, ComplexBackgroundStyle style)
        {
            var currentWidth = sprite.rect.size.x;
            var currentHeight = sprite.rect.size.y;
            var rect = new Rect(sprite.rect.x + style.xStart * currentWidth, sprite.rect.y + style.yStart * currentHeight, (style.xEnd - style.xStart) * currentWidth, (style.yEnd - style.yStart) * currentHeight);
            return Sprite.Create(sprite.texture, rect, sprite.pivot, sprite.pixelsPerUnit);
        }

        private void SkinCoreUIGradient(CoreUIGradient gradient, Gradient effectGradient, ComplexBackgroundStyle style)
        {
            if (gradient == null)
            {
                return;
            }

            gradient.GradientType = style.gradientType;
            gradient.BlendMode = style.blendMode;
            gradient.ModifyVertices = style.modifyVertices;
            gradient.Offset = style.offset;
            gradient.Zoom = style.zoom;
            gradient.EffectGradient = effectGradient;
        }

        private void SkinAspectRatioFitter(AspectRatioFitter fitter, ComplexBackgroundStyle style)
        {
            if (fitter == null)
            {
                return;
            }

            fitter.aspectMode = style.aspectMode;
            fitter.aspectRatio = RecalculateAspectRatio(style);
        }

        /// <summary>
        /// Multiplies the style's aspectRatio by the width-to-height ratio of the cropped area of
        /// style.sprite: a 200x100 sprite cropped to full width and y from 0 to 0.5 gives 200 / 50
        /// = 4, so an aspectRatio of 0.5 becomes 2. A zero-height crop divides by zero and gives an
        /// infinite or NaN ratio.
        /// </summary>
        private float RecalculateAspectRatio(ComplexBackgroundStyle style)
        {
            //calculate the rectangular ratio of the crop
            var paddingAspectRatio =
                (style.xEnd - style.xStart) * style.sprite.rect.size.x /
                ((style.yEnd - style.yStart) * style.sprite.rect.size.y);

            return paddingAspectRatio * style.aspectRatio;
        }

        private void SkinCanvasGroup(CanvasGroup canvasGroup, ComplexBackgroundStyle style)
        {
            if (canvasGroup == null)
            {
                return;
            }

            canvasGroup.alpha = style.alpha;
            canvasGroup.interactable = style.interactable;
            canvasGroup.blocksRaycasts = style.blocksRaycasts;
            canvasGroup.ignoreParentGroups = style.ignoreParentGroups;
        }

        private void SkinOverlay(Image image, ComplexBackgroundStyle style)
        {
            if (image == null)
            {
                return;
            }

            // Only the overlay's color is set; its sprite and other settings stay as in the
            // prefab.
            image.color = style.overlay;
        }
    }
}
