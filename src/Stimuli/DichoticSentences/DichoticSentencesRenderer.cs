/*
 * Builds each trial's audio for the dichotic sentences stimulus. It draws sentence index pairs
 * from a randomizing bag, loads one sentence per included track, and applies that track's
 * transforms. When both tracks are on, it uses pairs (i, j) from 0–5 with i ≠ j; with one track,
 * the unused slot holds -1. BuildBuffer records the chosen pair in lastTrial, and GetTargets and
 * VerifyTargets score responses against it. Scoring therefore always refers to the most recently
 * built buffer.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.DataStructures.Generic;

namespace Stimuli.DichoticSentences
{
    public class DichoticSentencesRenderer : SoundBase
    {
        private DichoticSentencesStimulus Stimulus => stimBase as DichoticSentencesStimulus;
        
        /// <summary>
        /// Filled in the constructor and switched to auto-refill afterwards. Pairs leave through
        /// PopNext, and rejected pairs return through ReplenishValue.
        /// </summary>
        private readonly DepletableBag<(int,int)> trialCollection;

        /// <summary>
        /// Starts at (-1, -1), so GetTargets yields nothing before the first buffer is built.
        /// </summary>
        private (int,int) lastTrial = (-1, -1);
        private readonly bool includeTrackA;
        private readonly bool includeTrackB;
        private readonly List<(int,int)> rejects = new List<(int, int)>();
        
        public DichoticSentencesRenderer(DichoticSentencesStimulus stimulus) : base(stimulus)
        {
            trialCollection = new DepletableBag<(int, int)>(Randomizer);

            includeTrackA = Stimulus.TrackAProperties.IncludeTrack;
            includeTrackB = Stimulus.TrackBProperties.IncludeTrack;

            // At least one track must be included, or construction fails.
            if (!includeTrackA && !includeTrackB) throw new System.Exception("No tracks selected");
            if (includeTrackA && includeTrackB)
            {
                // Six indices per ear without the diagonal give 36 − 6 = 30 pairs.
                for (var i = 0; i < 6; i++)
                for (var j = 0; j < 6; j++)
                {
                    if (i == j) continue; 
                    trialCollection.Add((i, j));
                }
            }
            else if (includeTrackA) for (var i = 0; i < 6; i++) { trialCollection.Add((i, -1)); }
            else for (var j = 0; j < 6; j++) { trialCollection.Add((-1, j)); }

            trialCollection.AutoRefill = true;
        }
        
        public bool VerifyTargets(IEnumerable<int> responses)
        {
            // True when every target of the last trial appears in the responses; extra responses
            // do not matter. Before any trial there are no targets, so the result is true.
            return GetTargets().All(target => responses.Contains(target));
        }

        public IEnumerable<int> GetTargets()
        {
            if (lastTrial.Item1 != -1) yield return lastTrial.Item1;
            if (lastTrial.Item2 != -1) yield return lastTrial.Item2;
        }

        public SentenceLanguage GetSelectedLanguage()
        {
            return Stimulus.SelectedLanguage.LanguageSelected();
        }

        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            rejects.Clear();
            var item = trialCollection.PopNext();
            // With both tracks, a pair is rejected if either ear repeats its previous index. After
            // (2,4), the pairs (2,5) and (3,4) are rejected and (3,5) is kept. The loop stops once
            // Count is zero and keeps the last popped pair even if it matches.
            if (includeTrackA && includeTrackB) while (trialCollection.Count > 0 && (item.Item1 == lastTrial.Item1 || item.Item2 == lastTrial.Item2))
                {
                    rejects.Add(item);
                    item = trialCollection.PopNext();
                }
            else while (trialCollection.Count > 0 && item == lastTrial)
                {
                    rejects.Add(item);
                    item = trialCollection.PopNext();
                }

            lastTrial = item;
            // Rejected pairs go back into the bag, so a skipped pair stays available for later
            // trials.
            if (rejects.Count > 0)
            {
                foreach (var reject in rejects)
                {
                    trialCollection.ReplenishValue(reject);
                }
                rejects.Clear();
            }

            // Each track loads its own sentence and applies its own transforms, then is made
            // stereo, so the two results can be summed.
            IBGCStream audioA = includeTrackA
                ? Stimulus.TrackAProperties.ApplyTransforms(DichoticSentencesLibrary.Instance.GetSentenceTrack(item.Item1, Stimulus.SelectedLanguage.LanguageSelected()), target).SafeStereoUpChannel()
                : null;
            IBGCStream audioB = includeTrackB
                ? Stimulus.TrackBProperties.ApplyTransforms(DichoticSentencesLibrary.Instance.GetSentenceTrack(item.Item2, Stimulus.SelectedLanguage.LanguageSelected()), target).SafeStereoUpChannel()
                : null;

            // Both tracks are mixed by StreamAdder; otherwise the single included track is
            // returned.
            return includeTrackA && includeTrackB ? new StreamAdder(audioA, audioB) : includeTrackA ? audioA : audioB;
        }
    }
}
