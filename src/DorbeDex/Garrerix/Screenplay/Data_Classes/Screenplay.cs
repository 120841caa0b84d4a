/*
 * The parsed form of one screenplay file. It holds the character assets in order of first
 * appearance, indexed by Dialogue.characterIndex, and the conversations keyed by their upper-cased
 * script names.
 */
using System;
using System.Collections.Generic;

namespace DorbeDex.Garrerix.Screenplay.Data_Classes {
    [Serializable]
    public class Screenplay {
        public List<DialogueCharacter> dialogueCharacters = new List<DialogueCharacter>();
        public Dictionary<string, Conversation> conversations = new Dictionary<string, Conversation>();
    }
}
