using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms;
using UnityEngine;

namespace Stimuli
{
    /// <summary>A property group that draws from a randomizer the renderer hands it.</summary>
    public interface IRandomizer
    {
        void AssignRandomizer(Func<System.Random> randomizerGetter);
    }

    /// <summary>
    /// A configured stimulus of a stimulus collection: its settings, the transforms applied to
    /// what it renders, and the renderer (SoundBase) that builds its audio.
    /// </summary>
    public abstract class StimulusBase : StimulusPropertyGroup
    {
        [PropertyGroupTitle("Transforms", "")]
        [AppendSelection(typeof(TransformCollection))]
        public TransformCollection TransformCollection { get; set; }

        public virtual float SamplingRate => 44100f;

        /// <summary>Interleaved channels of the rendered buffer.</summary>
        public virtual int Channels => 2;

        public abstract SoundBase ConstructSound();

        /// <summary>Whether the audio modules this stimulus reads are installed.</summary>
        public virtual bool GetHasRequiredModules() => true;

        /// <summary>Whether a transform sets the presentation level.</summary>
        public virtual bool HasLevelRegulation() => TransformCollection != null && TransformCollection.HasLevelRegulation();

        /// <summary>Hands the randomizer to this stimulus and every group below it that draws random values.</summary>
        public void InitializeRandomizers(Func<System.Random> randomizerGetter)
        {
            AssignRandomizers(this, randomizerGetter);
        }

        private static void AssignRandomizers(IPropertyGroup group, Func<System.Random> randomizerGetter)
        {
            if (group is IRandomizer randomizer)
            {
                randomizer.AssignRandomizer(randomizerGetter);
            }

            foreach (IPropertyGroup child in group.GetAllPropertyGroups())
            {
                AssignRandomizers(child, randomizerGetter);
            }
        }
    }

    /// <summary>
    /// Renders one stimulus: BuildBuffer makes the stream of one interval (target or standard)
    /// for a slot index; the stimulus's transforms are applied to it by Render.
    /// </summary>
    public abstract class SoundBase
    {
        protected readonly StimulusBase stimBase;

        protected System.Random Randomizer { get; }

        protected SoundBase(StimulusBase stimulus)
        {
            stimBase = stimulus;
            Randomizer = new System.Random(RALNOFEN.Mathematics.CustomRandom.Next());
            stimulus?.InitializeRandomizers(() => Randomizer);
        }

        public StimulusBase Stimulus => stimBase;

        protected abstract IBGCStream BuildBuffer(bool target, int index);

        /// <summary>The interval's stream with the stimulus's transforms applied; null when nothing was built.</summary>
        public IBGCStream Render(bool target, int index)
        {
            IBGCStream stream = BuildBuffer(target, index);
            if (stream != null && stimBase?.TransformCollection != null)
            {
                stream = stimBase.TransformCollection.ApplyTransforms(stream, target);
            }

            return stream;
        }
    }

    /// <summary>The stimuli of an assessment, mixed together when rendered.</summary>
    [PropertyChoiceTitle("Stimulus Collection", "StimulusCollection")]
    public class StimulusCollection : StimulusPropertyGroup
    {
        [PropertyGroupList("Stimuli", true)]
        [AppendAddition(
            typeof(VoiceStimulus.VoiceStimulus),
            typeof(VoiceStimulus.VoiceStimulusBKB),
            typeof(VoiceStimulus.VoiceStimulusBUC),
            typeof(DigitSequence.DigitSequenceStimulus),
            typeof(FM.FrequencyModulationStimulus),
            typeof(DichoticSentences.DichoticSentencesStimulus),
            typeof(SpatialRelease.SpatialReleasePipesStimulus),
            typeof(AudioAssessment.AudioAssessmentStimulus),
            typeof(AudioAssessment.AudioAssessmentNarratives),
            typeof(CustomCalibration.PodCalibrationBand),
            typeof(CustomCalibration.PodCalibrationTone),
            typeof(CustomCalibration.VerificationStimulus),
            typeof(Direction.LRStimulus))]
        public List<StimulusBase> Stimuli { get; set; } = new List<StimulusBase>();

        public StimulusCollectionRenderer ConstructSound() => new StimulusCollectionRenderer(this);

        public bool GetHasRequiredModules() => Stimuli.All(s => s.GetHasRequiredModules());

        public bool HasLevelRegulation() => Stimuli.Count > 0 && Stimuli.All(s => s.HasLevelRegulation());
    }
}

namespace RALNOFEN.Audio
{
    using global::Stimuli;

    /// <summary>
    /// Renders a stimulus collection into numbered slots: each build mixes what every stimulus
    /// renders for the interval. A failed build leaves its slot empty and its message in
    /// errorReport.
    /// </summary>
    public class StimulusCollectionRenderer
    {
        /// <summary>Whether level regulation caps levels at the calibration's safety limit.</summary>
        public static bool cachedSafetyLimit = true;

        private readonly List<SoundBase> sounds;
        private readonly Dictionary<int, IBGCStream> clips = new Dictionary<int, IBGCStream>();

        public string errorReport = "";

        /// <summary>The exceptions the last build met (their messages are in errorReport).</summary>
        public List<Exception> cachedExceptions = new List<Exception>();

        /// <summary>Whether the last BuildSet has finished (each slot built or failed).</summary>
        public bool AllSoundsReady { get; private set; } = true;

        public StimulusCollectionRenderer(StimulusCollection collection)
        {
            sounds = (collection?.Stimuli ?? new List<StimulusBase>()).Select(s => s.ConstructSound()).ToList();
        }

        /// <summary>Builds slots 0..n-1, slot i as a target interval when taskSet[i] is true.</summary>
        public void BuildSet(bool[] taskSet)
        {
            AllSoundsReady = false;
            cachedExceptions.Clear();
            for (int i = 0; i < taskSet.Length; i++)
            {
                SeriesBuildMethod(taskSet[i], i);
            }
            AllSoundsReady = true;
        }

        /// <summary>Builds the stream of one slot.</summary>
        public void SeriesBuildMethod(bool target, int index)
        {
            errorReport = "";
            clips.Remove(index);
            try
            {
                var streams = sounds.Select(s => s.Render(target, index)).Where(s => s != null).ToList();
                if (streams.Count == 0)
                {
                    errorReport = "No stimulus produced audio.";
                    return;
                }

                clips[index] = streams.Count == 1 ? streams[0] : new StreamAdder(streams);
            }
            catch (Exception e)
            {
                errorReport = e.Message;
                cachedExceptions.Add(e);
                Debug.LogError($"Stimulus rendering failed: {e}");
            }
        }

        public bool SoundReady(int index) => clips.TryGetValue(index, out var clip) && clip != null;

        public IBGCStream GetClip(int index)
        {
            if (!clips.TryGetValue(index, out var clip) || clip == null)
            {
                return null;
            }

            clip.Reset();
            return clip;
        }

        /// <summary>The built slots' streams, in slot order, each from its start.</summary>
        public IEnumerable<IBGCStream> GetClips() => clips.OrderBy(x => x.Key).Select(x => GetClip(x.Key));

        public global::Stimuli.VoiceStimulus.VoiceRenderer GetVoiceRenderer() =>
            sounds.OfType<global::Stimuli.VoiceStimulus.VoiceRenderer>().FirstOrDefault();

        public global::Stimuli.SpatialRelease.SpatialReleasePipesRenderer GetSRPipesRenderer() =>
            sounds.OfType<global::Stimuli.SpatialRelease.SpatialReleasePipesRenderer>().FirstOrDefault();
    }
}
