/*
 * A character asset holding a name, one portrait sprite per emotion, and the sound played while
 * the character's text scrolls. Sprites are chosen by using an Emotion's integer value as an index
 * into emotionsList. EmotionTranslator maps those indices back to emotion names for
 * NamedArrayAttribute. That attribute's constructor throws ArgumentException for a type that does
 * not implement IArrayNamer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix.Screenplay.Data_Classes {
    [CreateAssetMenu(fileName = "New Character (Dialog)", menuName = "Game Assets/Recollect/Character (Dialog)", order = 0)]
    public class DialogueCharacter : ScriptableObject {
        public string characterName;
        [NamedArray(typeof(EmotionTranslator))]
        public List<Sprite> emotionsList;
        public AudioClip textScrollSound;

        [HideInInspector]
        public Emotion emotion;

        /// <summary>
        /// Throws if emotionsList has fewer entries than the emotion's integer value plus one.
        /// </summary>
        public Sprite currentSprite { get { return emotionsList[(int)emotion]; } }
    }

    public class EmotionTranslator : IArrayNamer {
        public string Translate(int index) {
            switch ((Emotion)index) {
                case Emotion.Default:
                    return "Default";
                case Emotion.Angry:
                    return "Angry";
                case Emotion.Sad:
                    return "Sad";
                case Emotion.Smug:
                    return "Smug";
                case Emotion.Sarcastic:
                    return "Sarcastic";
                // Any index outside the five named emotions is shown as "Invalid".
                default:
                    return "Invalid";
            }
        }
    }

    public class NamedArrayAttribute : PropertyAttribute {
        public System.Type translatorType;
        public NamedArrayAttribute(System.Type translatorType) {
            if (!typeof(IArrayNamer).IsAssignableFrom(translatorType)) {
                throw new ArgumentException("Translator must implement IArrayNamer class");
            }
            this.translatorType = translatorType;
        }
    }
}
