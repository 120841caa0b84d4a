/*
 * Holds a GameObject target and a selector and, in Start, asks a GeneralColorSkinner to skin it;
 * an empty selector skips skinning and leaves the target as authored.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;
using static UnityEngine.GraphicsBuffer;

namespace CoreSkin
{
    public class SkinnableColor : MonoBehaviour, ISkinnableGeneralColor
    {
        private ISkinner skinner = new GeneralColorSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultColor";

        [field: SerializeField]
        public GameObject Color { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
