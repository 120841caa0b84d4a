/*
 * Styles a TextMeshProUGUI through a TextMeshProTextSkinner once in Start; an empty selector skips
 * it and leaves the text as authored.
 */
using DorbeDex.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableTextMeshPro : MonoBehaviour, ISkinnableGeneralText
    {
        private ISkinner skinner = new TextMeshProTextSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultTextMeshPro";

        [field: SerializeField]
        public TextMeshProUGUI Text { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
