/*
 * Applies a BackgroundStyle chosen by the skinnable's selector to an optional background Image and
 * an optional camera, whose background color comes from the style. The base call refreshes the
 * cached skin first; with no skin or no matching style nothing changes, and each missing component
 * is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class GeneralBackgroundSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);

            var backgroundStyle = skin?.GetBackgroundStyle(skinnable.Selector) as BackgroundStyle;
            if (backgroundStyle == null)
            {
                return;
            }

            // Both casts yield null when the skinnable is not a general background, which the Skin
            // methods treat as absent.
            var backgroundImage = (skinnable as ISkinnableGeneralBackground)?.BackgroundImage;
            var camera = (skinnable as ISkinnableGeneralBackground)?.TaskCamera;

            SkinBackgroundImage(backgroundImage, backgroundStyle);
            SkinCameraBackground(camera, backgroundStyle);
        }

        private void SkinBackgroundImage(Image backgroundImage, BackgroundStyle backgroundStyle)
        {
            if (backgroundImage == null)
            {
                return;
            }

            // Unlike the complex background, the sprite is used uncropped and the image type comes
            // from the style's typeFace field.
            backgroundImage.type = backgroundStyle.typeFace;
            backgroundImage.sprite = backgroundStyle.sprite;
            backgroundImage.color = backgroundStyle.spriteColor;
            backgroundImage.preserveAspect = backgroundStyle.keepAspectRatio;
            backgroundImage.material = backgroundStyle.material;
        }

        private void SkinCameraBackground(Camera camera, BackgroundStyle backgroundStyle)
        {
            if (camera == null)
            {
                return;
            }

            camera.backgroundColor = backgroundStyle.cameraBackgroundColor;
        }
    }
}
