/*
 * Gives one feedback Image to a GeneralStandardFeedbackImageSkinner in Start, and skips skinning
 * when the selector is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableStandardImageFeedback : MonoBehaviour, ISkinnableGeneralFeedback
    {
        private ISkinner skinner = new GeneralStandardFeedbackImageSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "default";

        [field: SerializeField]
        public Image Image { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
