using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix.Screenplay.Data_Classes {
    /// <summary>
    /// One SCRIPT of a screenplay: its dialogues in order and where the dialog box stands in them.
    /// </summary>
    [Serializable]
    public class Conversation {
        public string name;
        public bool pauseGame;
        public bool skippable;
        public AudioClip lastSetMusicClip;
        public List<Dialogue> dialogues = new List<Dialogue>();
        public int curIndex;

        /// <summary>The next dialogue, or null once past the last one.</summary>
        public Dialogue Advance() {
            curIndex = Math.Min(curIndex + 1, dialogues.Count);
            return curIndex < dialogues.Count ? dialogues[curIndex] : null;
        }

        public Dialogue Previous() {
            curIndex = Math.Max(curIndex - 1, 0);
            return dialogues[curIndex];
        }

        public bool OnFirstBubble() => curIndex == 0;

        public bool OnLastBubble() => curIndex >= dialogues.Count - 1;
    }

    /// <summary>A character's face; the order is that of a character's emotion sprites.</summary>
    public enum Emotion {
        Default,
        Angry,
        Sad,
        Smug,
        Sarcastic
    }

    /// <summary>The tags a screenplay line may hold (read by name, in capitals).</summary>
    public enum TextEffect {
        None,
        Pause,
        Speed,
        Music,
        SoundEffect,
        Rainbow,
        Wave,
        Sparkle,
        Size,
        I,
        B,
        Color
    }

    /// <summary>Names the slots of a NamedArray list in the inspector.</summary>
    public interface IArrayNamer {
        string Translate(int index);
    }
}
