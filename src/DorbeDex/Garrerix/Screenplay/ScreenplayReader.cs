/*
 * Parses a screenplay text asset from Resources into a Screenplay. Lines starting with '[' hold
 * bracket tags: SCRIPT opens a conversation, PAUSE and SKIPPABLE set its flags, and CHARACTER,
 * EMOTION and POSITION set the speaker and that speaker's emotion and side. A bracket tag without
 * '=' closes the conversation and stores it by name. Other lines not starting with '#' are spoken
 * text. CreateElements splits each one into styled DialogueElements plus an estimated read time,
 * and a copy of the speaker's running Dialogue state is added to the conversation. Speaker state
 * lasts for the whole file, so an emotion or side carries over until changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

using DorbeDex.Garrerix.Screenplay.Data_Classes;
using Util = DorbeDex.Garrerix.Utility.Util;

namespace DorbeDex.Garrerix.Screenplay {
    public class ScreenplayReader : MonoBehaviour {
        /// <summary>
        /// Set by ReadFile at the start of every parse and read by every DialogueElement
        /// constructor.
        /// </summary>
        public static float defaultTextScrollSpeed { get; private set; }

        public static Data_Classes.Screenplay ReadFile(string filename) {
            defaultTextScrollSpeed = 60f;

            Data_Classes.Screenplay result = new Data_Classes.Screenplay();

            // Contains all names and what their passed-in #. 
            Dictionary<string, int> characterIndices = new Dictionary<string, int>();

            // Attributes for each character (e.g. Emotion, If Portrait is on left or right). 
            Dictionary<string, Data_Classes.Dialogue> dialogues = new Dictionary<string, Data_Classes.Dialogue>();

            List<Data_Classes.DialogueCharacter> dialogueCharacters = new List<Data_Classes.DialogueCharacter>();

            Conversation currentConversation = null;
            string curCharacterName = "";

            //if the user accidentally adds the Assets/ in the file name, delete it
            if (filename.StartsWith("Assets/")) {
                filename = filename.Substring("Assets/".Length);
            }

            //if the user accidentally adds the Resources/ in the file name, delete it
            if (filename.StartsWith("Resources/")) {
                filename = filename.Substring("Resources/".Length);
            }

            //if the user accidentally adds the .txt in the file name, delete it
            if (filename.EndsWith(".txt")) {
                // "Assets/Resources/Scripts/Intro.txt" becomes "Scripts/Intro", the form
                // Resources.Load takes; everything from the last '.' is dropped.
                filename = filename.Substring(0, filename.LastIndexOf('.'));
            }

            // Go through and split out all of the bubbles and read all the lines. 
            string[] lines = (Resources.Load(filename) as TextAsset).text.Split('\n');
            bool firstInLine = true;

            // i starts at 1 so that it is the human line number passed to error messages and parse
            // helpers.
            for (int i = 1; i <= lines.Length; i++) {
                string line = lines[i - 1].Trim();
                if (line.Length == 0) {
                    if (currentConversation != null && curCharacterName != "" && !firstInLine) {
                        firstInLine = true;
                    }

                    continue;
                }

                // line contains dialog effects, conversation, or portrait information within brackets
                if (line[0] == '[') {
                    // After the first '[' is dropped, "[SCRIPT = Intro][PAUSE = true]" splits into
                    // "SCRIPT = Intro]" and "PAUSE = true]"; each piece keeps its closing ']'.
                    string[] tags = line.Substring(1).Split('[');

                    for (int j = 0; j < tags.Length; j++) {
                        firstInLine = false;
                        int indexOfEquals = tags[j].IndexOf('=');
                        // A tag with no '=' closes the open conversation and stores it; a
                        // conversation must be open, and a repeated name makes Add throw.
                        if (indexOfEquals == -1) {
                            result.conversations.Add(currentConversation.name, currentConversation);
                            currentConversation = null;

                            continue;
                        }

                        // Takes indexOfEquals - 1 characters, dropping the character just before
                        // '='. In "SCRIPT = Intro]" that character is the space, which leaves
                        // "SCRIPT".
                        string tagName = tags[j].Substring(0, indexOfEquals - 1).Trim().ToUpperInvariant();
                        // The value runs from after '=' to just before the last character, the
                        // ']', so " Intro]" becomes "INTRO".
                        string tagStr = tags[j].Substring(indexOfEquals + 1, tags[j].Length - indexOfEquals - 2).Trim().ToUpperInvariant();

                        switch (tagName) {
                            case "EFFECT":
                                //text effect, do nothing 
                                break;
                            case "SCRIPT":
                                currentConversation = new Conversation();
                                curCharacterName = "";
                                currentConversation.name = tagStr;
                                break;
                            case "PAUSE":
                                currentConversation.pauseGame = Util.StringToBoolean(tagStr, i);
                                break;
                            case "SKIPPABLE":
                                currentConversation.skippable = Util.StringToBoolean(tagStr, i);
                                break;
                            case "CHARACTER":
                                curCharacterName = tagStr;
                                // A character already seen keeps its index and running Dialogue
                                // state; continue moves on to the next tag in the line.
                                if (dialogues.ContainsKey(curCharacterName)) { continue; }

                                // The asset is looked up by the upper-cased name and instantiated,
                                // so changes to it do not touch the original asset.
                                var newCharacter = Instantiate((DialogueCharacter)Resources.Load("Recollect/Screenplays/Characters/" + (string)tagStr));
                                // The index is the count before adding, so the first character
                                // gets 0 and the second 1.
                                characterIndices.Add(curCharacterName, dialogueCharacters.Count);
                                dialogues.Add(curCharacterName, new Data_Classes.Dialogue {
                                    characterIndex = dialogueCharacters.Count,
                                });
                                dialogueCharacters.Add(newCharacter);
                                break;
                            case "EMOTION":
                                dialogues[curCharacterName].emotion = Util.StringToEnum<Emotion>(tagStr, i);
                                break;
                            case "POSITION":
                                // Any value other than LEFT puts the portrait on the right.
                                dialogues[curCharacterName].portraitIsLeft = tagStr == "LEFT";
                                break;
                            default:
                                Debug.LogError(
                                    $"Error on line {i}: unexpected variable name \"{tagName}\"" +
                                    $", expected position, emotion, character, skippable, script, or pause.");
                                break;
                        }
                    }
                }   // not comment or blank line
                else if (line[0] != '#') {
                    // The speaker's elements and timing are replaced and then copied into the
                    // conversation, so later changes to that speaker do not alter bubbles already
                    // added. A CHARACTER tag and an open SCRIPT must come first.
                    dialogues[curCharacterName].dialogueElements = CreateElements(line, i, currentConversation, out float advanceTime);
                    // Adds one second of reading time after the estimated scroll time.
                    dialogues[curCharacterName].autoAdvanceTime = advanceTime + 1f;
                    currentConversation.dialogues.Add(new Data_Classes.Dialogue(dialogues[curCharacterName]));
                }
            }

            result.dialogueCharacters = dialogueCharacters;
            return result;
        }

        /// <summary>
        /// Splits a line into tag and text portions and keeps a stack of values for each effect.
        /// Each text portion becomes one element per word, plus a space element between words, all
        /// carrying the effects open at that point. advanceTime sums each text portion's length
        /// divided by its speed.
        /// </summary>
        private static List<DialogueElement> CreateElements(string line, int lineNumber, Conversation curConversation, out float advanceTime) {
            advanceTime = 0;
            List<DialogueElement> result = new List<DialogueElement>();
            // Lazily matches from '<' to the first following '>', so "<b>hi</b>" yields "<b>" and
            // "</b>".
            Regex thing = new Regex(@"\</*.+?=*.*?\>"); // Retrieves all text formatting and regularly occuring effects. 

            List<Match> matches = new List<Match>();
            foreach (Match match in thing.Matches(line)) {
                matches.Add(match);
            }

            matches.Sort((x, y) => x.Index.CompareTo(y.Index));

            List<string> dialoguePortions = new List<string>();
            int curCharIndex = 0;
            foreach (Match match in matches) {
                // Text between tags becomes its own untrimmed portion: "Hi <b>there</b>!" gives
                // "Hi ", "<b>", "there", "</b>", "!".
                if (match.Index != curCharIndex) {
                    dialoguePortions.Add(line.Substring(curCharIndex, match.Index - curCharIndex));
                }
                curCharIndex = match.Index + match.Length;
                string nm = match.Value;
                dialoguePortions.Add(nm);
            }
            // Only the tail after the last tag is trimmed; a tail of only spaces adds nothing.
            string end = line.Substring(curCharIndex).Trim();
            if (end.Length > 0) {
                dialoguePortions.Add(end);
            }

            //stack of all effect value
            Dictionary<TextEffect, Stack<string>> effectsStack = new Dictionary<TextEffect, Stack<string>>();
            for (int i = 0; i < dialoguePortions.Count; i++) {
                if (dialoguePortions[i][0] == '<') {
                    // A '/' anywhere marks a self-closing or closing tag; otherwise the tag opens
                    // an effect.
                    int endTag = dialoguePortions[i].IndexOf('/');
                    int equals = dialoguePortions[i].IndexOf('=');

                    TextEffect textEffect;
                    string effectValue = "";

                    if (endTag != -1) { //tag containing a slash, e.g. <pause = 0.5/> or </effect>
                        if (equals != -1) { //<effect = value/>

                            // For "<pause=0.5/>" the name between '<' and '=' is "PAUSE".
                            textEffect = Util.StringToEnum<TextEffect>(dialoguePortions[i].Substring(1, equals - 1).ToUpperInvariant(), lineNumber);

                            if (textEffect == TextEffect.Pause) {
                                // The value runs up to the '/', as in "<pause=0.5/>".
                                effectValue = dialoguePortions[i].Substring(equals + 1, endTag - equals - 1).Trim();
                                if (!float.TryParse(effectValue, NumberStyles.Float, CultureInfo.InvariantCulture, out float parsedPause)) {
                                    Debug.LogError($"Error on line {lineNumber}: the pause value must be a positive number.");
                                } else {
                                    // The speed value is 1 / (defaultTextScrollSpeed × pause),
                                    // which is 1/30 for a 0.5 pause at the default 60. The three
                                    // inserted portions come after i, so later iterations of this
                                    // loop handle them as normal tags and text.
                                    dialoguePortions.Insert(i + 1, $"<speed={1f / (defaultTextScrollSpeed * parsedPause)}>");
                                    dialoguePortions.Insert(i + 2, "\u200B");
                                    dialoguePortions.Insert(i + 3, "</speed>");
                                }
                            }

                            if (textEffect == TextEffect.Music || textEffect == TextEffect.SoundEffect) {
                                // As for pause, the value runs up to the '/', as in
                                // "<soundeffect=hit/>".
                                effectValue = dialoguePortions[i].Substring(equals + 1, endTag - equals - 1);
                                if (textEffect == TextEffect.Music) {
                                    Debug.LogError("Music in Dialog is no longer supported. This code should be removed to reimplemented with the new MusicManager");
                                    curConversation.lastSetMusicClip = null;
                                }
                                // Five portions are inserted after i and handled by later
                                // iterations: a speed tag, an opening tag for the sound with its
                                // value, a zero-width space, and the matching closing tags. The
                                // placeholder element gets the sound through AddTextEffect, and
                                // DialogText does not count it as printed text.
                                dialoguePortions.Insert(i + 1, $"<speed={Mathf.Infinity.ToString().ToUpperInvariant()}>");
                                dialoguePortions.Insert(i + 2, $"<{textEffect}={effectValue}>");
                                dialoguePortions.Insert(i + 3, "\u200B");
                                dialoguePortions.Insert(i + 4, $"</{textEffect}>");
                                dialoguePortions.Insert(i + 5, "</speed>");
                            }

                        } else { //</effect>
                            // "</b>" yields "B" from between the '/' and the final '>'; a closing
                            // tag with nothing open is ignored.
                            textEffect = Util.StringToEnum<TextEffect>(dialoguePortions[i].Substring(endTag + 1, dialoguePortions[i].Length - endTag - 2).ToUpperInvariant(), lineNumber);
                            if (effectsStack.TryGetValue(textEffect, out Stack<string> effectStack) && effectStack.Count > 0) {
                                effectsStack[textEffect].Pop();
                            }
                        }
                    } else { //starting tag, <effect>,<effect = >
                        // "<b>" yields "B". "<color=#FF0000>" yields "COLOR" with the value
                        // "#FF0000", whose case and spacing are kept.
                        if (equals == -1) {
                            textEffect = Util.StringToEnum<TextEffect>(dialoguePortions[i].Substring(1, dialoguePortions[i].Length - 2).ToUpperInvariant(), lineNumber);
                        } else {
                            textEffect = Util.StringToEnum<TextEffect>(dialoguePortions[i].Substring(1, equals - 1).ToUpperInvariant(), lineNumber);
                            effectValue = dialoguePortions[i].Substring(equals + 1, dialoguePortions[i].Length - equals - 2);
                        }
                        // A stack per effect lets a nested tag restore the outer value on close:
                        // in "<size=20>a<size=30>b</size>c</size>", "c" gets size 20.
                        if (effectsStack.ContainsKey(textEffect)) {
                            if (effectsStack[textEffect].Count > 0 && effectsStack[textEffect].Peek() == effectValue) {
                                Debug.Log($"Warning: rendundant effect \"{textEffect}\" added with the same value as it's previous.");
                            }
                            effectsStack[textEffect].Push(effectValue);
                        } else {
                            Stack<string> effectStack = new Stack<string>();
                            effectStack.Push(effectValue);
                            effectsStack.Add(textEffect, effectStack);
                        }

                    }
                } else {
                    // Only the innermost value of each open effect is applied to this portion.
                    List<TextEffect> currentEffects = new List<TextEffect>();
                    List<string> currentEffectValues = new List<string>();
                    foreach (TextEffect effect in effectsStack.Keys) {
                        if (effectsStack[effect].Count > 0) {
                            currentEffects.Add(effect);
                            currentEffectValues.Add(effectsStack[effect].Peek());
                        }
                    }

                    // Split always returns at least one entry, so this check always passes.
                    string[] splitLine = dialoguePortions[i].Split(' ');
                    if (splitLine.Length >= 1) {
                        var dialogueElement = new DialogueElement();

                        for (int j = 0; j < currentEffects.Count; j++) {
                            dialogueElement.AddTextEffect(currentEffects[j], currentEffectValues[j]);
                        }

                        // AddTextEffect never changes advanceSpeed, so this uses the constructor's
                        // default: 30 characters at 60 add 0.5 s.
                        advanceTime += dialoguePortions[i].Length / dialogueElement.advanceSpeed;

                        for (int j = 0; j < splitLine.Length; j++) {
                            string currentDialoguePortion = splitLine[j];
                            if (currentDialoguePortion.Length > 0) {
                                // Empty words are skipped but each gap still adds a space, so "a
                                // b" gives "a", " ", " ", "b".
                                result.Add(new DialogueElement(dialogueElement) { fullText = currentDialoguePortion });
                            }
                            if (j < splitLine.Length - 1) {
                                // Spaces have infinite speed, so DialogText reveals them in a
                                // single step.
                                result.Add(new DialogueElement(dialogueElement) { fullText = " ", advanceSpeed = Mathf.Infinity });
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
