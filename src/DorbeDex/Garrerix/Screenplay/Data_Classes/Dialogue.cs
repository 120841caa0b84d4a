/*
 * One bubble of a conversation: which character speaks, their emotion and portrait side, how long
 * auto-advance waits and the styled text pieces. The copy constructor gives the copy a new list
 * holding the same element objects, and it does not copy musicFile or soundEffect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix.Screenplay.Data_Classes {
    [Serializable]
    public class Dialogue {
        public int characterIndex;
        public bool portraitIsLeft = true;
        public Emotion emotion;
        public float autoAdvanceTime;
        public AudioClip musicFile;
        public AudioClip soundEffect;

        public List<DialogueElement> dialogueElements = new List<DialogueElement>();

        public Dialogue() { }
        public Dialogue(Dialogue other) {
            portraitIsLeft = other.portraitIsLeft;
            characterIndex = other.characterIndex;
            emotion = other.emotion;
            autoAdvanceTime = other.autoAdvanceTime;
            dialogueElements = new List<DialogueElement>(other.dialogueElements);
        }
    }
}
