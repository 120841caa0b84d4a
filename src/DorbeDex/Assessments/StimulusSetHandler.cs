using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorbeDex.Assessments {
    /// <summary>
    /// A stimulus set as an asset: the gems of the n-back game, each a GameStimulus. A game takes
    /// its own copy (StaticSetHandler) and sizes it to the pool it plays with.
    /// </summary>
    [CreateAssetMenu(fileName = "New StimulusSetHandler", menuName = "Game Assets/Recollect/Stimulus Set Handler", order = 1)]
    public class StimulusSetHandler : ScriptableObject {
        [SerializeField] private GameStimulusSet stimulusSet = new GameStimulusSet();

        public List<Stimulus> Stimuli => stimulusSet.stimuli.Cast<Stimulus>().ToList();

        /// <summary>
        /// Keeps size stimuli of the set: the first ones, or, when randomize, a random choice of
        /// them in random order. A size of 0 or one past the set keeps the whole set.
        /// </summary>
        public void Resize(int size, bool randomize) {
            List<GameStimulus> stimuli = stimulusSet.stimuli;
            if (randomize) {
                stimuli = stimuli.OrderBy(x => Random.value).ToList();
            }
            if (size > 0 && size < stimuli.Count) {
                stimuli = stimuli.Take(size).ToList();
            }
            stimulusSet.stimuli = stimuli;
        }
    }

    /// <summary>
    /// Gives each game level its stimulus set. The set is static: every level plays a fresh copy
    /// of the same set, so the asset itself is never changed.
    /// </summary>
    public static class StaticSetHandler {
        /// <summary>How many levels have taken a set since the program started.</summary>
        private static int levelCount;

        public static StimulusSetHandler GetStimulusSet(StimulusSetHandler defaultSet) {
            return Object.Instantiate(defaultSet);
        }

        public static void IncrementLevelCount() {
            levelCount++;
        }
    }
}
