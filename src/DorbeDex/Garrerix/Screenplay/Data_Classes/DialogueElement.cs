/*
 * A run of dialogue text with its scroll speed and styling. AddTextEffect turns an effect into one
 * of four things: a rich-text tag pair around the text, a rainbow flag, a shader effect entry read
 * by DialogText, or a sound loaded from Resources. DisplayText then returns the first N characters
 * with that styling applied. ScreenplayReader builds one element per word and per space by copying
 * a template element that received all the active effects.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DorbeDex.Garrerix.Screenplay.Data_Classes {
    public class DialogueElement {
        public List<TextEffect> textEffects { get; private set; }

        public float advanceSpeed;
        public string fullText = "";

        /// <summary>
        /// Tags nest: each new opening tag goes at the end of startRTF and its closing tag at the
        /// front of endRTF, so bold then italic gives "&lt;b&gt;&lt;i&gt;" and
        /// "&lt;/i&gt;&lt;/b&gt;".
        /// </summary>
        private string startRTF = "";
        private string endRTF = "";
        private bool rainbow;

        public AudioClip attachedSound;
        public bool soundIsMusic = true;

        public DialogueElement() {
            textEffects = new List<TextEffect>();
            // ReadFile sets this default to 60 characters per second before parsing; before any
            // parse the default is 0.
            advanceSpeed = ScreenplayReader.defaultTextScrollSpeed;
        }

        public DialogueElement(DialogueElement dialogElement) {
            advanceSpeed = dialogElement.advanceSpeed;
            fullText = dialogElement.fullText;
            startRTF = dialogElement.startRTF;
            endRTF = dialogElement.endRTF;
            // The copy takes its own textEffects list, so adding effects to the copy or the
            // original, or clearing either, leaves the other unchanged.
            textEffects = new List<TextEffect>(dialogElement.textEffects);
            rainbow = dialogElement.rainbow;
            attachedSound = dialogElement.attachedSound;
            soundIsMusic = dialogElement.soundIsMusic;
        }

        public void Clear() {
            textEffects.Clear();
            fullText = "";
            startRTF = "";
            endRTF = "";
            rainbow = false;
            attachedSound = null;
            soundIsMusic = true;
            advanceSpeed = ScreenplayReader.defaultTextScrollSpeed;
        }

        public string DisplayText(int displayLength) {
            // A displayLength past the end of the text is clamped to the text length.
            int displayLen = Mathf.Min(displayLength, fullText.Length);
            // Rainbow ignores startRTF and endRTF and wraps each character in its own colour tag.
            // The six-character hex is rotated by the character's distance from the end plus
            // unscaled time × 12. With displayLen 3 at time 0, the first character gets skip 3 and
            // the tag "<color=#000FFFFF>".
            if (rainbow) {
                string hex = "FFF000";
                StringBuilder newDisplayText = new StringBuilder();
                for (int i = 0; i < displayLen; i++) {
                    int skip = (displayLen - i + (int)(Time.unscaledTime * 12)) % hex.Length;
                    newDisplayText.Append("<color=#")
                        .Append(hex.Substring(skip))
                        .Append(hex.Substring(0, skip))
                        .Append("FF>")
                        .Append(fullText[i])
                        .Append("</color>");
                }
                return newDisplayText.ToString();
            }
            return new StringBuilder().Append(startRTF).Append(fullText, 0, displayLen).Append(endRTF).ToString();
        }

        public void AddTextEffect(TextEffect textEffect, string effectValue) {
            switch (textEffect) {
                case TextEffect.Rainbow:
                    rainbow = true;
                    break;
                case TextEffect.Wave:
                // Wave and Sparkle only record the effect in the list; DialogText reads it when
                // the element is set.
                case TextEffect.Sparkle:  // These are all implemented in the TextScroll Shader.
                    textEffects.Add(textEffect);
                    break;
                case TextEffect.Size:
                    startRTF = new StringBuilder().Append(startRTF).Append($"<size={effectValue}>").ToString();
                    endRTF = new StringBuilder().Append("</size>").Append(endRTF).ToString();
                    break;
                case TextEffect.I:
                    startRTF = new StringBuilder().Append(startRTF).Append("<i>").ToString();
                    endRTF = new StringBuilder().Append("</i>").Append(endRTF).ToString();
                    break;
                case TextEffect.B:
                    startRTF = new StringBuilder().Append(startRTF).Append("<b>").ToString();
                    endRTF = new StringBuilder().Append("</b>").Append(endRTF).ToString();
                    break;
                case TextEffect.Color:
                    startRTF = new StringBuilder().Append(startRTF).Append($"<color={effectValue}>").ToString();
                    endRTF = new StringBuilder().Append("</color>").Append(endRTF).ToString();
                    break;
                // Music keeps soundIsMusic true; SoundEffect clears it. Both load the clip from
                // the Resources path built from effectValue.
                case TextEffect.Music:
                case TextEffect.SoundEffect:
                    if (textEffect == TextEffect.SoundEffect) {
                        soundIsMusic = false;
                    }
                    attachedSound = (AudioClip)Resources.Load("Recollect/Sounds/" + effectValue);
                    break;
            }
        }
    }
}
