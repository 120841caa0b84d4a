/*
 * Loads WAV clips from disk for two kinds of stimulus, background noise and narratives, and
 * returns each one at a fixed RMS level. Each stimulus holds an import scheme that turns the
 * target flag into a relative path under its own subfolder, "Noise/" or "Narratives/". Its
 * renderer joins that path to a module directory taken from a singleton library, loads the file
 * and standardizes its RMS. For standard (non-target) builds, the scheme passes its Value through
 * the selected standard behavior to get the file name. A file that cannot be loaded raises an
 * exception that carries the stimulus group path.
 */
using RALNOFEN.Audio;
using Stimuli.DichoticSentences;
using System.IO;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;

namespace Stimuli.AudioAssessment
{
    public class AudioAssessmentRenderer : SoundBase
    {
        #region Fields
        /// <summary>
        /// The cast uses `as`, so it yields null for any other stimulus type; the constructor only
        /// accepts AudioAssessmentStimulus.
        /// </summary>
        private AudioAssessmentStimulus Stimulus => stimBase as AudioAssessmentStimulus;
        #endregion

        #region Constructor
        public AudioAssessmentRenderer(AudioAssessmentStimulus stimulus) : base(stimulus)
        {
        }
        #endregion


        /// <summary>
        /// Only `target` affects the result. `index` is ignored, so every build of the same kind
        /// loads the same file.
        /// </summary>
        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            // For example, a target build with the default Value combines the module directory
            // with "Noise/SSN_babble_s.wav".
            string absoluteDirectory = Path.Combine(AudioAssessmentLibrary.Instance.AudioAssessmentModuleDirectory, Stimulus.ImportScheme.GetFilepath(target));

            // A failed load stops composition with the full path in the message and the stimulus
            // group path attached.
            if (!WaveEncoding.LoadBGCStream(absoluteDirectory, out var result)) throw new ParameterizedCompositionException($"Unable to load WAV file: {absoluteDirectory}", Stimulus.GetGroupPath());

            // Noise and narrative clips are both standardized to this same RMS value, so loudness
            // differences in the files themselves are removed.
            return result.StandardizeRMS(0.0078125);
        }
    }

    #region Stimulus Info
    #region Base Stimulus
    [PropertyChoiceTitle("Noise Import", "")]
    public class AudioAssessmentStimulus : StimulusBase
    {
        /// <summary>
        /// The only import scheme offered for this stimulus is the fixed-path one.
        /// </summary>
        [AppendSelection(typeof(FixedImportSchemeAudioAssessment))]
        public IImportSchemeAudioAssessment ImportScheme { get; set; }

        public override SoundBase ConstructSound()
        {
            return new AudioAssessmentRenderer(this);
        }
    }


    /// <summary>
    /// Both the target path and the split standard path default to the same noise file name.
    /// </summary>
    [StringFieldDisplay(nameof(FixedImportSchemeAudioAssessment.Value), "Filepath", "SSN_babble_s.wav")]
    [StringFieldDisplay(nameof(SplitStandardBehavior<string>.StandardValue), "Filepath", "SSN_babble_s.wav")]
    public class FixedImportSchemeAudioAssessment : SimpleValueStore<string>, IImportSchemeAudioAssessment
    {
        [AppendSelection(typeof(MirroredStandardBehavior<string>), typeof(SplitStandardBehavior<string>))]
        public IStandardBehavior<string> StandardBehavior { get; set; }

        string IImportSchemeAudioAssessment.GetFilepath(bool target)
        {
            // With Value "SSN_babble_s.wav", a target build returns "Noise/SSN_babble_s.wav". A
            // standard build returns "Noise/" followed by whatever StandardBehavior.GetStandard
            // gives for that Value.
            return $"Noise/{(target ? Value : StandardBehavior.GetStandard(Value))}";
        }
    }
    #endregion
    #region Battery Narratives
    [PropertyChoiceTitle("Narratives Import", "")]
    public class AudioAssessmentNarratives : StimulusBase
    {
        [AppendSelection(typeof(FixedImportSchemeNarratives))]
        public IImportSchemeAudioAssessment ImportScheme { get; set; }

        public override SoundBase ConstructSound()
        {
            return new NarrativesRenderer(this);
        }
    }

    [StringFieldDisplay(nameof(FixedImportSchemeNarratives.Value), "Filepath", "0degrees/Female/Narrative_EHF2258.wav")]
    [StringFieldDisplay(nameof(SplitStandardBehavior<string>.StandardValue), "Filepath", "0degrees/Female/Narrative_EHF2258.wav")]
    public class FixedImportSchemeNarratives : SimpleValueStore<string>, IImportSchemeAudioAssessment
    {
        [AppendSelection(typeof(MirroredStandardBehavior<string>), typeof(SplitStandardBehavior<string>))]
        public IStandardBehavior<string> StandardBehavior { get; set; }

        string IImportSchemeAudioAssessment.GetFilepath(bool target)
        {
            // Works like the noise scheme but prefixes "Narratives/". The default gives
            // "Narratives/0degrees/Female/Narrative_EHF2258.wav".
            return $"Narratives/{(target ? Value : StandardBehavior.GetStandard(Value))}";
        }
    }

    public class NarrativesRenderer : SoundBase
    {
        #region Fields
        private AudioAssessmentNarratives Stimulus => stimBase as AudioAssessmentNarratives;
        #endregion

        #region Constructor
        public NarrativesRenderer(AudioAssessmentNarratives stimulus) : base(stimulus)
        {
        }
        #endregion


        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            // Identical to the noise renderer except that the base directory comes from
            // NarrativesLibrary.
            string absoluteDirectory = Path.Combine(NarrativesLibrary.Instance.NarrativesModuleDirectory, Stimulus.ImportScheme.GetFilepath(target));

            if (!WaveEncoding.LoadBGCStream(absoluteDirectory, out var result)) throw new ParameterizedCompositionException($"Unable to load WAV file: {absoluteDirectory}", Stimulus.GetGroupPath());

            return result.StandardizeRMS(0.0078125);
        }
    }
    #endregion
    #endregion
}
