/*
 * Assigns a given sprite to this object's Image, applies the preserveAspectRatio setting, and
 * records the sprite's name in selector. An Image component must exist on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle {
    public class SharedImageSetImage : StyledContainer {

        public string selector;
        public int imageIndex;

        public bool preserveAspectRatio;

        public override string GetComponentType() {
            return "SharedImageSetImage";
        }

        public void ApplyContent(string spriteName, Sprite sprite) {
            this.selector = spriteName;
            gameObject.GetComponent<Image>().sprite = sprite;
            gameObject.GetComponent<Image>().preserveAspect = preserveAspectRatio;
        }

    }
}
