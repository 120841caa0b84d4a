/*
 * Passes a single highlight Image to a GeneralSelectionHighlightImageSkinner once in Start, keyed
 * by its selector; an empty selector keeps the image as authored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;
using Object = UnityEngine.Object;

namespace CoreSkin
{
    public class SkinnableSelectionHighlightImage : MonoBehaviour, ISkinnableGeneralSelectionHighlight
    {
        private ISkinner skinner = new GeneralSelectionHighlightImageSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "default";

        [field: SerializeField]
        public Image SelectionHighlightImage { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
