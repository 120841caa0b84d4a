/*
 * Holds the shadow image, top bar image, its gradient and its Shadow effect for a HUDBarSkinner,
 * which styles them once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;
using UnityEngine.Animations;
using UnityEngine.Serialization;

namespace CoreSkin
{
    public class SkinnableHUDBar : MonoBehaviour, ISkinnableHUDBar
    {
        private ISkinner skinner = new HUDBarSkinner();

        /// <summary>
        /// An empty value disables skinning entirely and leaves the prefab's look in place.
        /// </summary>
        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultHUDBar";

        [field: SerializeField]
        public Image Shadow { get; private set; }

        [field: SerializeField]
        public Image TopBarImage { get; private set; }

        [field: SerializeField]
        public CoreUIGradient TopBarGradient { get; private set; }

        [field: SerializeField]
        public Shadow TopBarShadow { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
