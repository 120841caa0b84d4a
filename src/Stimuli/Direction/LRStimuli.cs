/*
 * Renders left/right direction stimuli. LRStimulus holds the angle and HRTF source choices, and
 * ConstructSound hands the HRTF path to an LRRenderer. For each buffer, the renderer takes a
 * random speaker and vowel track from the LR library singleton and spatializes it.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms;
using UnityEngine;

namespace Stimuli.Direction
{
    public class LRRenderer : SoundBase
    {
        private readonly string hrtfBasePath;

        private LRStimulus Stimulus => stimBase as LRStimulus;

        public LRRenderer(LRStimulus stimulus, string hrtfBasePath) : base(stimulus)
        {
            this.hrtfBasePath = hrtfBasePath;
        }

        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            var angle = Stimulus.LRAngle.GetAngle(target);
            // Only the target buffer has its angle sign flipped; non-target buffers use the angle
            // exactly as GetAngle returns it.
            angle = target ? -angle : angle;

            return GetRandomStream().Spatialize(angle, hrtfBasePath);
        }

        private IBGCStream GetRandomStream()
        {
            return LRTracks.LRTracksLibrary.Instance.GetTrack(GetRandomSpeaker(), GetRandomVowel());
        }

        private LRTracks.Speaker GetRandomSpeaker()
        {
            // A random integer from Next(4) is cast to Speaker; GetVoiceDirectory maps four named
            // speakers and logs an error for any other value.
            return (LRTracks.Speaker)Randomizer.Next(4);
        }

        private LRTracks.Vowel GetRandomVowel()
        {
            // Next(8) matches the eight vowels that GetVowelFileName maps.
            return (LRTracks.Vowel)Randomizer.Next(8);
        }
    }

    [RALNOFEN.Parameters.PropertyChoiceTitle("LR stimulus", "Direction")]
    public class LRStimulus : StimulusBase
    {
        [AppendSelection(typeof(FixedSpatialize), typeof(ControlledSpatialize), typeof(RandomSpatialize))]
        public ILRSpatializeAngle LRAngle { get; set; }

        [AppendSelection(typeof(Transforms.DefaultHRTFSource), typeof(Transforms.CustomHRTFSource))] 
        public IHRTFSource HRTFSource { get; set; }

        public override SoundBase ConstructSound()
        {
            return new LRRenderer(this, HRTFSource.HRTFPath);
        }

        public override bool GetHasRequiredModules()
        {
            // Logs on every check; the result is simply the LR library's availability.
            Debug.Log("LR has required module");
            if (!LRTracks.LRTracksLibrary.Instance.GetLRTracksAvailable())
            {
                return false;
            }
            return true;
        }
    }
}
