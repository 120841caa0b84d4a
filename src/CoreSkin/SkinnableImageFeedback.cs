/*
 * Holds positive and negative feedback images and has a GeneralImageFeedbackSkinner style them
 * once in Start; an empty selector skips this, and this class never restyles them afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableImageFeedback : MonoBehaviour, ISkinnableGeneralFeedback
    {
        private ISkinner skinner = new GeneralImageFeedbackSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "default";

        [field: SerializeField]
        public Image PositiveFeedbackImage { get; private set; }

        [field: SerializeField]
        public Image NegativeFeedbackImage { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
