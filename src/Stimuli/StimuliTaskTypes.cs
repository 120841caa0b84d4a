/*
 * Declares the task kinds and the small interfaces and property-group choices that task stages and
 * stimuli read: sentence-task settings, dichotic track and language hooks, intertrial intervals,
 * left/right spatialization angles, a pod calibration band, audio-assessment file paths, and stage
 * precursors and frame rates. The concrete choices turn editor values into what callers use:
 * intervals are entered in milliseconds and multiplied by 0.001 to give seconds, while angles are
 * returned in degrees as stored. Fixed choices return a stored Value, roving ones a drawn
 * DoubleValue, and controlled ones the GetValue of a controlled property.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;

namespace Stimuli
{
    /// <summary>The audio tasks a stage configuration belongs to.</summary>
    public enum TaskType
    {
        /// <summary>
        /// The first member is pinned to 0 and the rest count up from it, so inserting a task
        /// anywhere but just before MAX renumbers every later task.
        /// </summary>
        DSI = 0,
        CRMPipes,
        BKBTask,
        BUCTask,
        GamifiedBKBTask,
        GamifiedBUCTask,
        DirectionTask,
        GamifiedDirectionTask,
        ForagingTask,
        NBack,
        Span,
        SunAndMoonTask,
        TriangleTraceTask,
        UFOTask,
        /// <summary>
        /// MAX comes after the last task, so its value equals the number of tasks, 14 here (DSI 0
        /// through UFOTask 13).
        /// </summary>
        MAX
    }

    /// <summary>A task stage's kind and the algorithm that drives its difficulty.</summary>
    public interface ITaskConfiguration
    {
        TaskType GetTaskType();
        IAlgorithm GetAlgorithm();
    }

    /// <summary>The settings a sentence task (dichotic, BKB, BUC) reads.</summary>
    public interface ISentenceTaskParameters
    {
        double FeedbackDuration { get; }
        double InterTrialInterval { get; }
        bool MaskSentences { get; }
        IBinaryOutcomeAlgorithm GetAlgorithm();
    }
}

namespace Stimuli.DichoticSentences
{
    public enum SentenceLanguage
    {
        English = 0,
        Spanish,
        /// <summary>
        /// As in the other enums here, MAX is the count of real members, 2 here.
        /// </summary>
        MAX
    }

    public interface IDichoticTrack
    {
        bool IncludeTrack { get; }
        bool HasLevelRegulation();
        /// <summary>
        /// The target flag tells the track whether it is transforming the target interval or the
        /// standard one, so a track can treat the two differently.
        /// </summary>
        IBGCStream ApplyTransforms(IBGCStream inputStream, bool target);
    }

    public interface IDichoticLanguageSelection
    {
        SentenceLanguage LanguageSelected();
    }

    public interface IDichoticLanguageUser
    {
        bool GetUsesLanguage(SentenceLanguage language);
    }

    /// <summary>The pause between trials, in seconds.</summary>
    public interface IIntertrialInterval
    {
        double GetDuration();
    }

    [PropertyChoiceTitle("Fixed", "")]
    [DoubleFieldDisplay("Value", "Intertrial Interval", 1000, 0, 100000, "ms")]
    public class FixedIntertrialInterval : SimpleValueStore<double>, IIntertrialInterval
    {
        /// <summary>
        /// Value is entered in milliseconds, so 0.001 turns it into seconds; the default 1000 ms
        /// becomes 1.0 s.
        /// </summary>
        double IIntertrialInterval.GetDuration() => 0.001 * Value;
    }

    [PropertyChoiceTitle("Roving", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Intertrial Interval Lower Bound", 500, 0, 100000, "ms")]
    [DoubleFieldDisplay("UpperBound", "Intertrial Interval Upper Bound", 1500, 0, 100000, "ms")]
    [DoubleFieldDisplay("CentralValue", "Intertrial Interval Central Value", 1000, 0, 100000, "ms")]
    [DoubleFieldDisplay("RovingRadius", "Intertrial Interval Roving Radius", 500, 0, 100000, "ms")]
    public class RovingIntertrialInterval : RandomizingLinearDoubleProperty, IIntertrialInterval
    {
        /// <summary>
        /// The roving property's drawn DoubleValue is also in milliseconds; a draw of 750 ms
        /// returns 0.75 s.
        /// </summary>
        double IIntertrialInterval.GetDuration() => 0.001 * DoubleValue;
    }
}

namespace Stimuli.BKBSentences
{
    public interface IBKBTrack
    {
        bool HasLevelRegulation();
        IBGCStream ApplyTransforms(IBGCStream inputStream, bool target);
    }
}

namespace Stimuli.LetterNumber
{
    public enum LetterNumberGender
    {
        Male = 0,
        Female,
        MAX
    }
}

namespace Stimuli.LRTracks
{
    /// <summary>The recorded speakers; the first four are the playable ones.</summary>
    public enum Speaker
    {
        M1 = 0,
        M2,
        F1,
        F2,
        /// <summary>
        /// MAX equals 4, the number of speakers before it.
        /// </summary>
        MAX
    }

    /// <summary>The recorded vowels by their first formant; the first eight are the playable ones.</summary>
    public enum Vowel
    {
        _300Hz = 0,
        _425Hz,
        _460Hz,
        _600Hz,
        _620Hz,
        _800Hz,
        _1000Hz,
        _1200Hz,
        /// <summary>
        /// MAX equals 8, the number of vowels before it.
        /// </summary>
        MAX
    }
}

namespace Stimuli.Direction
{
    /// <summary>The azimuth (degrees) a left/right stimulus is placed at.</summary>
    public interface ILRSpatializeAngle
    {
        double GetAngle(bool target);
    }

    [PropertyChoiceTitle("Fixed", "")]
    [DoubleFieldDisplay("Value", "Angle", 30, 0, 90, "°")]
    public class FixedSpatialize : SimpleValueStore<double>, ILRSpatializeAngle
    {
        /// <summary>
        /// The target flag is ignored, so target and standard intervals get the same angle,
        /// returned in degrees with no scaling.
        /// </summary>
        double ILRSpatializeAngle.GetAngle(bool target) => Value;
    }

    [PropertyChoiceTitle("Controlled", "")]
    [DoubleFieldDisplay("BaseValue", "Base Angle", 30, 0, 90, "°")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Angle", 0, 0, 90, "°")]
    [DoubleFieldDisplay("Min", "Minimum Angle", 0, 0, 90, "°")]
    [DoubleFieldDisplay("Max", "Maximum Angle", 90, 0, 90, "°")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 100, "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 100, "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 2, 0, 90, "°")]
    public class ControlledSpatialize : ControlledSimpleDoubleProperty, ILRSpatializeAngle
    {
        /// <summary>
        /// The angle comes from the controlled property's current value; the target flag is ignored
        /// here as well.
        /// </summary>
        double ILRSpatializeAngle.GetAngle(bool target) => GetValue();
    }

    [PropertyChoiceTitle("Random", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Angle Lower Bound", 10, 0, 90, "°")]
    [DoubleFieldDisplay("UpperBound", "Angle Upper Bound", 60, 0, 90, "°")]
    [DoubleFieldDisplay("CentralValue", "Angle Central Value", 30, 0, 90, "°")]
    [DoubleFieldDisplay("RovingRadius", "Angle Roving Radius", 20, 0, 90, "°")]
    public class RandomSpatialize : RandomizingLinearDoubleProperty, ILRSpatializeAngle
    {
        /// <summary>
        /// The roving draw is returned as is, in degrees, for both intervals.
        /// </summary>
        double ILRSpatializeAngle.GetAngle(bool target) => DoubleValue;
    }
}

namespace Stimuli.CustomCalibration
{
    /// <summary>
    /// A band of random-phase carriers for calibrating a pod: Duration in seconds, edges in Hz
    /// (CenterFrequency NaN for a wideband band), TargetRMS the RMS of the band.
    /// </summary>
    [PropertyChoiceTitle("Pod Calibration Band", "PodCalibrationBand")]
    [EnumDropdownDisplay("PresentationChannel", "Presentation Channel", (int)AudioChannel.Both)]
    [DoubleFieldDisplay("TargetRMS", "Target RMS", 0.70710678, 0, 1, "")]
    [DoubleFieldDisplay("Duration", "Duration", 1.0, 0, 60, "s")]
    [DoubleFieldDisplay("LowerFrequency", "Lower Frequency", 891, 0, 22050, "Hz")]
    [DoubleFieldDisplay("UpperFrequency", "Upper Frequency", 1122, 0, 22050, "Hz")]
    [DoubleFieldDisplay("CenterFrequency", "Center Frequency", 1000, 0, 22050, "Hz")]
    public class PodCalibrationBand : StimulusBase
    {
        [DisplayInputField("PresentationChannel")]
        public AudioChannel PresentationChannel { get; set; }

        /// <summary>
        /// The default 0.70710678 is 1/√2, which is the RMS of a sine of amplitude 1.
        /// </summary>
        [DisplayInputField("TargetRMS")]
        public double TargetRMS { get; set; }

        [DisplayInputField("Duration")]
        public double Duration { get; set; }

        /// <summary>
        /// The default edges 891 and 1122 Hz are close to 1000 Hz times 2^(-1/6) and 2^(1/6), a
        /// one-third-octave band around the default centre.
        /// </summary>
        [DisplayInputField("LowerFrequency")]
        public double LowerFrequency { get; set; }

        [DisplayInputField("UpperFrequency")]
        public double UpperFrequency { get; set; }

        [DisplayInputField("CenterFrequency")]
        public double CenterFrequency { get; set; }

        public override SoundBase ConstructSound()
        {
            // The renderer takes this band as its stimulus; the SoundBase constructor gives it a
            // seeded Random and hands that Random to every IRandomizer group below this stimulus.
            return new PodCalibrationBandRenderer(this);
        }

        public override bool HasLevelRegulation()
        {
            // This is true whatever the transform collection holds, so
            // StimulusCollection.HasLevelRegulation counts this band as level-regulated even when
            // it has no level transform.
            return true;
        }
    }
}

namespace Stimuli.AudioAssessment
{
    /// <summary>Which recorded file (relative to the module folder) an interval plays.</summary>
    public interface IImportSchemeAudioAssessment
    {
        /// <summary>
        /// The target flag picks the file for the target interval or for the standard one.
        /// </summary>
        string GetFilepath(bool target);
    }
}

namespace Stimuli
{
    using RALNOFEN.Scripting;

    /// <summary>Decides, from the run's script context, whether a stage runs.</summary>
    public interface IStagePrecursor : IPropertyGroup
    {
        /// <summary>
        /// Called with the run's script context; a false result means the stage does not run.
        /// </summary>
        bool GetShouldRun(GlobalRuntimeContext globalContext);
        bool CurrentValuesValid();
        void UpdateStateVarRectifier(InputRectificationContainer rectifier);
    }

    /// <summary>The frame rate a stage asks for; 0 leaves it as it is.</summary>
    public interface IStageTargetFrameRate : IPropertyGroup
    {
        int TargetFrameRate { get; }
    }
}
