/*
 * Styles a standard Unity UI Button and its TextMeshPro label from the skin's button style chosen
 * by Selector. Awake looks up the SkinManager in this object's context under the key "skin" and,
 * when found, applies its style set once. StyledRoot.ApplyStyle can also reach it later as an
 * ICoreStyledRef.
 */
using CoreSkin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle.Components {
    
    public class AutoStyledBasicButton : StyledContainer, ICoreStyledRef {

        [field: SerializeField]
        public string Selector { get; set; } = "";

        public Button button;

        public TMP_Text buttonText;

        void Awake() {
            if (GlobalServiceProvider.TryGetResourceFromContext<SkinManager>(
                    GlobalServiceProvider.GetContextId(this),
                    "skin",
                    out var skinMgr))
                ApplyStyle(skinMgr.Skin.styleSet);
        }

        public string RefType {
            get { return "BasicButton"; }
        }

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            // The selector argument is never read; the lookup uses the Selector property, and an
            // unknown style returns before anything changes.
            CoreStyleExtendedButton buttonStyle = styleSet.GetButtonStyle(Selector);
            if (buttonStyle == null) return;

            // When no Button is assigned, one on the same GameObject is found and kept in the
            // field for later calls. With none found, nothing is styled.
            if (button == null) {
                button = GetComponent<Button>();
            }

            if (button == null) {
                return;
            }

            if (button.image != null) {
                button.image.type = buttonStyle.typeFace;
                button.image.sprite = buttonStyle.spriteFace;
                button.image.fillCenter = buttonStyle.fillCenterShadow;
                button.image.pixelsPerUnitMultiplier = buttonStyle.pixelsPerUnitMultiplier;
            }
            
            // A new ColorBlock replaces every tint. The selected state reuses the normal color,
            // and the existing multiplier is carried over so it does not fall to zero.
            button.colors = new ColorBlock {
                disabledColor = buttonStyle.colorFaceDisabled,
                highlightedColor = buttonStyle.colorFaceHover,
                normalColor = buttonStyle.colorFaceNormal,
                pressedColor = buttonStyle.colorFacePressed,
                selectedColor = buttonStyle.colorFaceNormal,
                colorMultiplier = button.colors.colorMultiplier
            };

            // The label is optional; with none assigned only the image and tints change.
            if (buttonText != null) {
                buttonText.font = buttonStyle.font;
                buttonText.fontSize = buttonStyle.fontSize;
                buttonText.lineSpacing = buttonStyle.lineSpacing;
                buttonText.characterSpacing = buttonStyle.characterSpacing;
                buttonText.alignment  = buttonStyle.alignment;
                buttonText.color = buttonStyle.colorTextNormal;
            }
        }
    }
}
