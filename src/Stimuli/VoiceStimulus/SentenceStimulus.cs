/*
 * Builds voice stimuli from recorded sentences or words. VoiceStimulus builds a base renderer
 * whose buffer and voice methods return null. Its BKB and BUC subclasses build renderers that load
 * tracks by path from their library singletons. SetPaths must be called before BuildBuffer, which
 * otherwise returns null. BuildBuffer joins the loaded tracks end to end without transforms, while
 * GetVoice loads one track and passes it through the stimulus's transform collection.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using Stimuli.BKBSentences;
using Stimuli.BUCWords;
using UnityEngine;

namespace Stimuli.VoiceStimulus
{
    public class VoiceRenderer : SoundBase
    {
        /// <summary>
        /// Stores the caller's array reference as given; nothing here copies it or checks it for
        /// null.
        /// </summary>
        protected string[] paths;
        /// <summary>
        /// Evaluates to null if stimBase is not a VoiceStimulus.
        /// </summary>
        protected VoiceStimulus Stimulus => stimBase as VoiceStimulus;

        public VoiceRenderer(VoiceStimulus stimulus) : base(stimulus)
        {
        }

        public void SetPaths(string[] paths)
        {
            this.paths = paths;
        }

        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            return null;
        }

        public virtual IBGCStream GetVoice(string audio)
        {
            return null;
        }
    }

    public class VoiceRendererBKB : VoiceRenderer
    {

        public VoiceRendererBKB(VoiceStimulus stimulus) : base(stimulus)
        {
        }


        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            // Without SetPaths there is nothing to play, so no stream is built.
            if (paths == null) return null;

            var bufUnaltered = new System.Collections.Generic.List<IBGCStream>();
            foreach (string path in paths)
            {
                var sent = BKBSentencesLibrary.Instance.GetSentenceTrack(path);
                // Tracks that failed to load are skipped, so the output is shorter and no error is
                // raised.
                if (sent != null)
                    bufUnaltered.Add(sent);
            }
            // An empty paths array produces a concatenator with no streams.
            return new StreamConcatenator(bufUnaltered.ToArray());
        }

        public override IBGCStream GetVoice(string audio)
        {
            IBGCStream voice = BKBSentencesLibrary.Instance.GetSentenceTrack(audio);
            voice = Stimulus.TransformCollection.ApplyTransforms(voice, true);
            return voice;
        }
    }

    public class VoiceRendererBUC : VoiceRenderer
    {
        public VoiceRendererBUC(VoiceStimulus stimulus) : base(stimulus)
        {
        }

        /// <summary>
        /// Same flow as the BKB renderer, but paths resolve under the BUC words folder.
        /// </summary>
        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            if (paths == null) return null;

            var bufUnaltered = new System.Collections.Generic.List<IBGCStream>();
            foreach (string path in paths)
            {
                var sent = BUCWordsLibrary.Instance.GetSentenceTrack(path);
                if (sent != null)
                    bufUnaltered.Add(sent);
            }
            return new StreamConcatenator(bufUnaltered.ToArray());
        }

        public override IBGCStream GetVoice(string audio)
        {
            // Goes through the path overload, which joins the name under the BUC folder.
            IBGCStream voice = BUCWordsLibrary.Instance.GetSentenceTrack(audio);
            voice = Stimulus.TransformCollection.ApplyTransforms(voice, true);
            return voice;
        }
    }

    [PropertyChoiceTitle("Voice Stimulus", "VoiceStimulus")]
    public class VoiceStimulus : StimulusBase
    {
        /// <summary>
        /// The base stimulus builds a renderer that produces no audio; the subclasses below supply
        /// real sources.
        /// </summary>
        public override SoundBase ConstructSound()
        {
            return new VoiceRenderer(this);
        }
    }

    [PropertyChoiceTitle("BKB Sentences", "BKBSentences")]
    public class VoiceStimulusBKB : VoiceStimulus
    {
        public override SoundBase ConstructSound()
        {
            return new VoiceRendererBKB(this);
        }

        /// <summary>
        /// Reports availability only when the BKB sentence archive folder is present.
        /// </summary>
        public override bool GetHasRequiredModules()
        {
            if (!BKBSentencesLibrary.Instance.GetBKBSentencesAvailable())
            {
                return false;
            }
            return true;
        }

    }

    [PropertyChoiceTitle("BUC Words", "BUCWords")]
    public class VoiceStimulusBUC : VoiceStimulus
    {
        public override SoundBase ConstructSound()
        {
            return new VoiceRendererBUC(this);
        }

        /// <summary>
        /// Reports availability only when the BUC words archive folder path is non-null.
        /// </summary>
        public override bool GetHasRequiredModules()
        {
            if (!BUCWordsLibrary.Instance.GetBUCSentencesAvailable())
            {
                return false;
            }
            return true;
        }
    }


}
