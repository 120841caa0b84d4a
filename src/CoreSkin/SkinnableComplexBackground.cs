/*
 * Holds the components a ComplexBackgroundSkinner writes to and asks it to skin them once in
 * Start, unless the selector is empty. Any reference may be left unassigned, since the skinner
 * skips nulls.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableComplexBackground : MonoBehaviour, ISkinnableComplexBackground
    {
        private ISkinner skinner = new ComplexBackgroundSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultComplexBackground";

        [field: SerializeField]
        public Image BackgroundImage { get; private set; }

        [field: SerializeField]
        public CoreUIGradient UIGradient { get; private set; }

        [field: SerializeField]
        public AspectRatioFitter Fitter { get; private set; }

        [field: SerializeField]
        public CanvasGroup CanvasGroup { get; private set; }

        [field: SerializeField]
        public Image Overlay { get; private set; }

        [field: SerializeField]
        public Image BlurImage { get; private set; }

        /// <summary>
        /// Set true by the skinner after a style was found and applied, so it stays false when the
        /// selector is empty, no skin is available or no style matches.
        /// </summary>
        public bool IsSkinned { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }

        public void SetIsSkinnedFlag(bool skinned)
        {
            IsSkinned = skinned;
        }
    }
}
