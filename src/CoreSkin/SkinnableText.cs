/*
 * Styles a legacy UI Text through a GeneralTextSkinner once in Start unless the selector is empty;
 * the obsolete-member warning 0618 is suppressed for this file.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CoreStyle;
using CoreSkin;

#pragma warning disable 0618

namespace CoreSkin
{
    public class SkinnableText : MonoBehaviour, ISkinnableGeneralText
    {
        private ISkinner skinner = new GeneralTextSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultText";

        [field: SerializeField]
        public Text Text { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
