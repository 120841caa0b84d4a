/*
 * Applies a skin font style, chosen by Selector, to a TextMeshProUGUI: font, size, spacing, color,
 * alignment and font style.
 */
using TMPro;
using UnityEngine;

namespace CoreStyle.Components {
    public class CoreStyledFont : StyledContainer, ICoreStyledRef {

        [field: SerializeField]
        public string Selector { get; set; } = "";

        public TextMeshProUGUI text;

        public string RefType {
            get { return "Text"; }
        }

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            // An unknown selector returns before the text component is looked up, and the selector
            // argument is ignored.
            CoreStyleFont fontStyle = styleSet.GetFontStyle(Selector);
            if (fontStyle == null) return;

            // Finds a TextMeshProUGUI on this GameObject when none is assigned and keeps it; with
            // none found nothing changes.
            if (text == null) {
                text = GetComponent<TextMeshProUGUI>();
            }

            if (text == null) {
                return;
            }

            text.font = fontStyle.font;
            text.fontSize = fontStyle.fontSize;
            text.lineSpacing = fontStyle.lineSpacing;
            text.characterSpacing = fontStyle.characterSpacing;
            text.color = fontStyle.color;
            text.alignment = fontStyle.alignment;
            text.fontStyle = fontStyle.fontStyle;
        }
    }
}
