/*
 * Applies a sliced image style chosen by Selector to an Image: sprite, image type, center fill and
 * pixels-per-unit multiplier. Color and size stay as they are.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle.Components {
    public class CoreStyledSlicedImage : StyledContainer, ICoreStyledRef {

        [field: SerializeField]
        public string Selector { get; set; } = "";

        public Image image;

        public string RefType {
            get { return "SlicedImage"; }
        }

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            CoreStyleSlicedImage imageStyle = styleSet.GetSlicedImageStyle(Selector);
            if (imageStyle == null) return;

            // An assigned image is used as is. Otherwise one on the same GameObject is found and
            // kept, and without one nothing changes.
            if (image == null) {
                image = GetComponent<Image>();
            }

            if (image == null) {
                return;
            }

            image.sprite = imageStyle.sprite;
            image.type = imageStyle.type;
            image.fillCenter = imageStyle.fillCenter;
            image.pixelsPerUnitMultiplier = imageStyle.pixelsPerUnitMultiplier;
        }
    }
}
