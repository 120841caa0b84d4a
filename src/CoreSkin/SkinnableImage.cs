/*
 * Hands one Image to a GeneralImageSkinner once in Start, keyed by a selector that defaults to
 * "default"; clearing the selector leaves the image unskinned.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;
using static UnityEngine.GraphicsBuffer;

namespace CoreSkin
{
    public class SkinnableImage : MonoBehaviour, ISkinnable
    {
        private ISkinner skinner = new GeneralImageSkinner();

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
