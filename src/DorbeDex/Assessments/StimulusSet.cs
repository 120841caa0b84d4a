/*
 * Serializable group of stimuli of one type, together with a neutral stimulus and a feedback
 * sprite. The indexer reads and writes the list directly, so an out-of-range index throws just as
 * List does. The closed subclasses fix the type argument for each kind of stimulus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Assessments {
    [Serializable]
    public class StimulusSet<TStimulus> where TStimulus : Stimulus {
        [SerializeField] public List<TStimulus> stimuli = new List<TStimulus>();
        [SerializeField] public TStimulus neutralStimulus;
        [SerializeField] public Sprite feedback;

        public TStimulus this[int index] {
            get {
                return stimuli[index];
            }
            set {
                stimuli[index] = value;
            }
        }
    }

    [Serializable]
    public class GameStimulusSet : StimulusSet<GameStimulus> {

    }
    [Serializable]
    public class AudioStimulusSet : StimulusSet<AudioStimulus> {

    }
    [Serializable]
    public class AudioVisualStimulusSet : StimulusSet<AudioVisualStimulus> {

    }
}
