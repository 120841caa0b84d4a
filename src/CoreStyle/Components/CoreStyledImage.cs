/*
 * Sets an Image's sprite and color from the skin's simple image style named by Selector. It then
 * either stretches the Image over its parent or resizes it to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle.Components {
    public class CoreStyledImage : StyledContainer, ICoreStyledRef {
        [field: SerializeField]
        public string Selector { get; set; } = "";

        public Image image;
        public bool useNativeSize = true;
        public bool useStretchedAnchors;

        public string RefType {
            get { return "Image"; }
        }

        /// <summary>
        /// Subclasses can override this to style an Image on another transform.
        /// </summary>
        public virtual Transform Target() => transform;

        public virtual void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            // The Image is read from Target() on every call, not taken from the image field.
            Image image = Target().GetComponent<Image>();
            if (image == null) {
                return;
            }

            CoreStyleImage imageStyle = styleSet.GetSimpleImageStyle(Selector);
            if (imageStyle == null) return;

            image.sprite = imageStyle.sprite;
            image.color = imageStyle.color;
            // Stretching wins when both flags are set; with both off the current size is kept.
            if (useStretchedAnchors) {
                SetStretchedAnchors(image);
            } else if (useNativeSize) {
                image.SetNativeSize();
            }
        }

        /// <summary>
        /// Anchors at the parent's corners with zero offsets, so the rect exactly fills its parent.
        /// </summary>
        private void SetStretchedAnchors(Image img) {
            img.rectTransform.anchorMax = new Vector2(1, 1);
            img.rectTransform.anchorMin = new Vector2(0, 0);
            img.rectTransform.offsetMin = new Vector2(0, 0);
            img.rectTransform.offsetMax = new Vector2(0, 0);
        }
    }
}
