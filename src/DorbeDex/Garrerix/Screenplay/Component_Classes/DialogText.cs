/*
 * Reveals one DialogueElement's text in a UI Text over time. Setting element resets the revealed
 * length and gives the Text its own material copy, with shader parameters for the wave and sparkle
 * effects. AdvanceText is fed a frame's time and grows the revealed length at advanceSpeed
 * characters per second. Update pushes unscaled time to the material and re-renders the text every
 * frame, which keeps rainbow colours moving. TextScrollSpeed holds speed multipliers: snail is 1/8
 * = 0.125 and slow is 0.5.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeDex.Garrerix.Screenplay.Data_Classes;

namespace DorbeDex.Garrerix.Screenplay.Component_Classes {
    public class TextScrollSpeed {
        public const float snail = TextScrollSpeed.normal / 8f;
        public const float slow = TextScrollSpeed.normal / 2f;
        public const float normal = 1f;
        public const float quick = 1.5f;
        public const float instant = float.PositiveInfinity;
    }

    public class DialogText : MonoBehaviour {
        public string displayText { get { return dialogueElement.DisplayText(displayLength); } }

        private Material defaultMaterial;

        private DialogueElement dialogueElement;
        public DialogueElement element
        {
            get { return dialogueElement; }
            set
            {
                dialogueElement = value;
                SetEffects();
                displayLength = 0;
                timeBuiltUp = 0;
            }
        }

        private int _displayLength;
        /// <summary>
        /// Every assignment rewrites the Text component at once, so resetting to 0 clears what was
        /// shown.
        /// </summary>
        private int displayLength
        {
            get { return _displayLength; }
            set
            {
                _displayLength = value;
                GetComponent<Text>().text = displayText;
            }
        }

        private float timeBuiltUp;

        /// <summary>
        /// Resets the reveal without touching the element or its material.
        /// </summary>
        public void SetUnused()
        {
            displayLength = 0;
            timeBuiltUp = 0;
        }

        //This returns the amount of time that was leftover from when the message was finished advancing when used for a frame
        public float AdvanceText(float advanceTime, out bool printedCharacters) {
            // Elements that start with a zero-width space, the placeholder the reader inserts for
            // pauses and sounds, never count as printed. fullText must not be empty, because index
            // 0 is read here.
            printedCharacters = (dialogueElement.fullText[0] != '\u200B');
            var displayLengthBefore = displayLength;
            // Infinite speed reveals everything in one call and returns all of the given time as
            // leftover.
            if (dialogueElement.advanceSpeed == float.PositiveInfinity) {
                displayLength = dialogueElement.fullText.Length;
                printedCharacters &= displayLength > displayLengthBefore;
                return advanceTime;
            }

            timeBuiltUp += advanceTime;

            // At speed 60, with 10 characters shown and 0.05 s built up, this gives 10 + 3 = 13.
            var charactersPrinted = displayLength + (int)(dialogueElement.advanceSpeed * timeBuiltUp);

            // timeBuiltUp is zeroed and displayLength is set to the full length before the return
            // expression, so the value returned here works out to 0.
            if (charactersPrinted >= dialogueElement.fullText.Length) {
                timeBuiltUp = 0f;
                printedCharacters &= displayLength > displayLengthBefore;
                displayLength = dialogueElement.fullText.Length;
                return displayLength + (timeBuiltUp * dialogueElement.advanceSpeed) - dialogueElement.fullText.Length;
            }

            displayLength = charactersPrinted;

            // Keeps only the time not spent on whole characters: at speed 60 with 0.06 s built up,
            // 3 characters use 0.05 s and 0.01 s carries to the next call.
            if (timeBuiltUp > 0f) {
                timeBuiltUp -= (int)(dialogueElement.advanceSpeed * timeBuiltUp) / dialogueElement.advanceSpeed;
            }

            printedCharacters &= displayLength > displayLengthBefore;
            // -1 tells the caller the element still has text to reveal.
            return -1;
        }

        /// <summary>
        /// The first material seen is remembered as the template, and each element gets a new copy
        /// of it. Effects without a case leave the copy's values unchanged.
        /// </summary>
        private void SetEffects() {
            if (defaultMaterial == null) {
                defaultMaterial = GetComponent<MaskableGraphic>().material;
            }

            Material newMat = Instantiate(defaultMaterial);

            List<TextEffect> effects = dialogueElement.textEffects;
            for (int i = 0; i < effects.Count; i++) {
                switch (effects[i]) {
                    case (TextEffect.Wave):
                        newMat.SetFloat("_ShakeAmt", 0.01f);
                        break;
                    case (TextEffect.Sparkle):
                        newMat.SetFloat("_SparkleSpeed", 0.08f);
                        newMat.SetFloat("_PhaseColorSpread", 1f);
                        newMat.SetFloat("_PhaseTime", 0.48f);
                        break;
                }
            }
            GetComponent<MaskableGraphic>().material = newMat;
        }

        /// <summary>
        /// Re-rendering every frame lets DisplayText recompute time-based rainbow colours even when
        /// displayLength is unchanged.
        /// </summary>
        void Update() {
            GetComponent<Text>().material.SetFloat("_UnscaledTime", Time.unscaledTime);
            GetComponent<Text>().text = displayText;
        }
    }
}
