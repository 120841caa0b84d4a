/*
 * Pairs an Image with its CoreUIGradient so a GeneralImageGradientSkinner can style both in a
 * single pass at Start; with an empty selector neither is touched.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableImageGradient : MonoBehaviour, ISkinnableImageGradient
    {
        private ISkinner skinner = new GeneralImageGradientSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultImageGradient";

        [field: SerializeField]
        public Image GradientImage { get; private set; }

        [field: SerializeField]
        public CoreUIGradient UIGradient { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
