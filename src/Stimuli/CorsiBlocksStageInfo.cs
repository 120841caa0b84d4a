/*
 * Describes a Corsi blocks stage as editable settings. Each input property carries a
 * DisplayInputField name that matches one of the class-level display attributes, which supply its
 * label, its default and, for enums, the static method that lists its choices. Algorithm and
 * Sequence are property groups filled by one of the listed types; the two length rules share a
 * base holding the length range and the trials per length, while the custom-length rule parses its
 * lengths from text. Each output is a pair of an int value and a string key under the same name,
 * and NotifyStats overwrites the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.CorsiBlocks;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// The Corsi blocks stage, run by NeoCorsiBlocksEngine: the task (simple, complex or
    /// sequencing), its stimuli and direction, how the sequence length moves (TrialSettings) and
    /// which sequences are shown. Its outputs are the run's totals, which NotifyStats sets at the
    /// end.
    /// </summary>
    [PropertyChoiceTitle("Cognitive: Corsi Blocks", "CorsiBlocks")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Corsi Blocks")]
    [EnumDropdownDisplay("CorsiTask", "Corsi Task", CorsiTask.SimpleCorsi, "GetCorsiTasks")]
    [EnumDropdownDisplay("CorsiMode", "Corsi Mode", CorsiMode.Basic, "GetCorsiModes")]
    [EnumDropdownDisplay("CorsiStimulusType", "Stimulus Type", CorsiStimulusType.Blocks, "GetStimulusTypes")]
    [BoolDisplay("EnableTutorial", "Enable Practice", true)]
    [BoolDisplay("EnableDrag", "Enable Drag", true)]
    [BoolDisplay("EnableWaitForReadyToContinue", "Wait For Ready To Continue", false)]
    [BoolDisplay("ShowScore", "Show Score", true)]
    [StringFieldDisplay("LongestForwardSequenceLength", "Longest Forward Sequence Length Output")]
    [StringFieldDisplay("LongestReverseSequenceLength", "Longest Reverse Sequence Length Output")]
    [StringFieldDisplay("Hits", "Hits Output")]
    [StringFieldDisplay("Misses", "Misses Output")]
    [StringFieldDisplay("NoResponse", "No Response Output")]
    [StringFieldDisplay("ImperfectSequences", "Imperfect Sequences Output")]
    [StringFieldDisplay("CorrectResponsesCorrectSpot", "Correct Responses Correct Spot Output")]
    [StringFieldDisplay("CorrectResponsesWrongSpot", "Correct Responses Wrong Spot Output")]
    [StringFieldDisplay("DistractorHits", "Distractor Hits Output")]
    [StringFieldDisplay("DistractorMisses", "Distractor Misses Output")]
    [StringFieldDisplay("DistractorNoResponse", "Distractor No Response Output")]
    public class CorsiBlocksStageInfo : GeneralBatteryStageInfo
    {
        // The string in DisplayInputField is the link to the EnumDropdownDisplay of the same name
        // above, so a rename has to change both.
        [DisplayInputField("CorsiTask")]
        public CorsiTask CorsiTask { get; set; }

        [DisplayInputField("CorsiMode")]
        public CorsiMode CorsiMode { get; set; }

        // The dropdown starts at Blocks, the attribute's default, and takes its four choices from
        // GetStimulusTypes.
        [DisplayInputField("CorsiStimulusType")]
        public CorsiStimulusType CorsiStimulusType { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }

        [DisplayInputField("EnableDrag")]
        public bool EnableDrag { get; set; }

        // Off by default, unlike the other three toggles, which start on.
        [DisplayInputField("EnableWaitForReadyToContinue")]
        public bool EnableWaitForReadyToContinue { get; set; }

        [DisplayInputField("ShowScore")]
        public bool ShowScore { get; set; }

        /// <summary>
        /// How the sequence length moves; stored as "TrialSettings", the standard rule under the
        /// key "Default".
        /// </summary>
        [PropertyGroupTitle("Trial Settings", "TrialSettings")]
        [AppendSelection(
            typeof(CorsiBlocksStandardAlgorithm),
            typeof(CorsiBlocksLivesAlgorithm),
            typeof(CorsiBlocksCustomTrialLength)
        )]
        public ICorsiBlocksAlgorithm Algorithm { get; set; }

        // The chosen type decides where sequences come from: CorsiBlocksDefaultSequences carries
        // no settings, and CorsiBlocksCustomSequences carries a text of sequences.
        [PropertyGroupTitle("Sequences", "Sequence")]
        [AppendSelection(
            typeof(CorsiBlocksDefaultSequences),
            typeof(CorsiBlocksCustomSequences)
        )]
        public ICorsiBlocksSequences Sequence { get; set; }

        // Every output below is a pair: the int holds the value NotifyStats writes, and the
        // matching Key string is the one tagged DisplayOutputFieldKey with the same name as the
        // OutputField.
        [OutputField("LongestForwardSequenceLength")]
        public int LongestForwardSequenceLength { get; set; }

        [DisplayOutputFieldKey("LongestForwardSequenceLength")]
        public string LongestForwardSequenceLengthKey { get; set; }

        [OutputField("LongestReverseSequenceLength")]
        public int LongestReverseSequenceLength { get; set; }

        [DisplayOutputFieldKey("LongestReverseSequenceLength")]
        public string LongestReverseSequenceLengthKey { get; set; }

        [OutputField("Hits")]
        public int Hits { get; set; }

        [DisplayOutputFieldKey("Hits")]
        public string HitsKey { get; set; }

        [OutputField("Misses")]
        public int Misses { get; set; }

        [DisplayOutputFieldKey("Misses")]
        public string MissesKey { get; set; }

        [OutputField("NoResponse")]
        public int NoResponse { get; set; }

        [DisplayOutputFieldKey("NoResponse")]
        public string NoResponseKey { get; set; }

        [OutputField("ImperfectSequences")]
        public int ImperfectSequences { get; set; }

        [DisplayOutputFieldKey("ImperfectSequences")]
        public string ImperfectSequencesKey { get; set; }

        [OutputField("CorrectResponsesCorrectSpot")]
        public int CorrectResponsesCorrectSpot { get; set; }

        [DisplayOutputFieldKey("CorrectResponsesCorrectSpot")]
        public string CorrectResponsesCorrectSpotKey { get; set; }

        [OutputField("CorrectResponsesWrongSpot")]
        public int CorrectResponsesWrongSpot { get; set; }

        [DisplayOutputFieldKey("CorrectResponsesWrongSpot")]
        public string CorrectResponsesWrongSpotKey { get; set; }

        [OutputField("DistractorHits")]
        public int DistractorHits { get; set; }

        [DisplayOutputFieldKey("DistractorHits")]
        public string DistractorHitsKey { get; set; }

        [OutputField("DistractorMisses")]
        public int DistractorMisses { get; set; }

        [DisplayOutputFieldKey("DistractorMisses")]
        public string DistractorMissesKey { get; set; }

        [OutputField("DistractorNoResponse")]
        public int DistractorNoResponse { get; set; }

        [DisplayOutputFieldKey("DistractorNoResponse")]
        public string DistractorNoResponseKey { get; set; }

        // The type text is fixed, while the display text and name follow StageLabel, whose
        // attribute default is Corsi Blocks.
        public override string DisplayStageTypeText => "Corsi Blocks";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>
        /// Records the run's totals (over all its stages) in the outputs. Arguments are assigned
        /// by position, so callers keep this order.
        /// </summary>
        public void NotifyStats(CorsiStimulusType stimulusType, int longestForwardSequenceLength, int longestReverseSequenceLength,
            int hits, int misses, int noResponse, int imperfectSequences, int correctResponsesCorrectSpot, int correctResponsesWrongSpot,
            int distractorHits, int distractorMisses, int distractorNoResponse, CorsiTask corsiTask, double assessmentStartTime)
        {
            // Each call overwrites the totals rather than adding to them, so a later call replaces
            // an earlier one; for example, hits of 5 and then 3 leave Hits at 3.
            LongestForwardSequenceLength = longestForwardSequenceLength;
            LongestReverseSequenceLength = longestReverseSequenceLength;
            Hits = hits;
            Misses = misses;
            NoResponse = noResponse;
            ImperfectSequences = imperfectSequences;
            CorrectResponsesCorrectSpot = correctResponsesCorrectSpot;
            CorrectResponsesWrongSpot = correctResponsesWrongSpot;
            DistractorHits = distractorHits;
            DistractorMisses = distractorMisses;
            DistractorNoResponse = distractorNoResponse;
        }

        // Must keep the name GetCorsiTasks, which the class attribute refers to as a string; each
        // choice pairs the enum's int value with its label.
        public static List<ValueNamePair> GetCorsiTasks() => new List<ValueNamePair>
        {
            new ValueNamePair((int)CorsiTask.SimpleCorsi, "Simple Corsi"),
            new ValueNamePair((int)CorsiTask.ComplexCorsi, "Complex Corsi"),
            new ValueNamePair((int)CorsiTask.SequencingCorsi, "Sequencing Corsi"),
        };

        // Labels differ from the enum names: Basic shows as Forward and BasicBackwards as
        // Backward, while the stored values stay the enum ints.
        public static List<ValueNamePair> GetCorsiModes() => new List<ValueNamePair>
        {
            new ValueNamePair((int)CorsiMode.Basic, "Forward"),
            new ValueNamePair((int)CorsiMode.BasicBackwards, "Backward"),
            new ValueNamePair((int)CorsiMode.ForwardAndBackward, "Forward and Backward"),
        };

        // Four choices, each the enum's int value with its label, found through the
        // GetStimulusTypes name in the attribute.
        public static List<ValueNamePair> GetStimulusTypes() => new List<ValueNamePair>
        {
            new ValueNamePair((int)CorsiStimulusType.Blocks, "Blocks"),
            new ValueNamePair((int)CorsiStimulusType.Gophers, "Gophers"),
            new ValueNamePair((int)CorsiStimulusType.DogsAndMonkeys, "Dogs and Monkeys"),
            new ValueNamePair((int)CorsiStimulusType.DogsAndGophers, "Dogs and Gophers"),
        };
    }

    /// <summary>
    /// Carries no members; it only limits which property groups Algorithm can hold.
    /// </summary>
    public interface ICorsiBlocksAlgorithm : IPropertyGroup
    {
    }

    /// <summary>
    /// Carries no members; it only limits which property groups Sequence can hold.
    /// </summary>
    public interface ICorsiBlocksSequences : IPropertyGroup
    {
    }

    /// <summary>
    /// The length rules' shared settings: the range of sequence lengths and the trials at each.
    /// </summary>
    [IntFieldDisplay("MinSequenceLength", "Minimum Sequence Length", 2, 2, 10)]
    [IntFieldDisplay("MaxSequenceLength", "Maximum Sequence Length", 10, 2, 10)]
    [IntFieldDisplay("MaxTrialsPerSequenceLength", "Trials Per Sequence Length", 2, 1, 12)]
    public abstract class CorsiBlocksLengthAlgorithm : StimulusPropertyGroup, ICorsiBlocksAlgorithm
    {
        /// <summary>
        /// The attribute sets a default of 2 and a range of 2 to 10, the same range as
        /// MaxSequenceLength, whose default is 10.
        /// </summary>
        [DisplayInputField("MinSequenceLength")]
        public int MinSequenceLength { get; set; }

        [DisplayInputField("MaxSequenceLength")]
        public int MaxSequenceLength { get; set; }

        /// <summary>
        /// The attribute sets a default of 2 trials at each length, within 1 to 12.
        /// </summary>
        [DisplayInputField("MaxTrialsPerSequenceLength")]
        public int MaxTrialsPerSequenceLength { get; set; }
    }

    /// <summary>
    /// Lengths from the minimum to the maximum, a few trials at each: a length passes with one of
    /// its last two right; below the threshold the length moves up even when all are wrong.
    /// </summary>
    [PropertyChoiceTitle("Standard", "Default")]
    [IntFieldDisplay("SequenceLengthThreshold", "Automatic Advance Below Length", 5, 2, 10)]
    public class CorsiBlocksStandardAlgorithm : CorsiBlocksLengthAlgorithm
    {
        /// <summary>
        /// The attribute sets a default of 5, within 2 to 10.
        /// </summary>
        [DisplayInputField("SequenceLengthThreshold")]
        public int SequenceLengthThreshold { get; set; }
    }

    /// <summary>
    /// A right answer moves the length up, two wrong in a row cost a life and drop it; the stage
    /// ends when the lives are gone or the maximum is passed.
    /// </summary>
    [PropertyChoiceTitle("Lives", "Lives")]
    [IntFieldDisplay("MaxLives", "Lives", 2, 1, 10)]
    public class CorsiBlocksLivesAlgorithm : CorsiBlocksLengthAlgorithm
    {
        /// <summary>
        /// The attribute sets a default of 2 lives, within 1 to 10.
        /// </summary>
        [DisplayInputField("MaxLives")]
        public int MaxLives { get; set; }
    }

    /// <summary>
    /// One trial at each listed length, in the order listed (lengths 2 to 10, comma-separated).
    /// </summary>
    [PropertyChoiceTitle("Custom Trial Lengths", "CustomTrialLength")]
    [StringFieldDisplay("TrialLengths", "Trial Lengths (comma-separated)", "2,3,4,5")]
    public class CorsiBlocksCustomTrialLength : StimulusPropertyGroup, ICorsiBlocksAlgorithm
    {
        /// <summary>
        /// Raw text as typed; it is split and parsed only when GetCustomLengthTrialList runs, so
        /// bad entries surface then, not on assignment.
        /// </summary>
        [DisplayInputField("TrialLengths")]
        public string TrialLengths { get; set; }

        /// <summary>
        /// Splits through SplitList and parses each piece with int.Parse: "2, 3,,4" gives 2, 3 and
        /// 4, a piece such as "x" throws FormatException, and null text gives an empty list.
        /// </summary>
        public List<int> GetCustomLengthTrialList() => SplitList(TrialLengths).Select(int.Parse).ToList();

        /// <summary>
        /// Commas, spaces, tabs and line breaks all separate entries, and empty pieces are dropped,
        /// so "123 4A5" and "123,\n4A5" both give two entries; null becomes the empty string first.
        /// </summary>
        internal static IEnumerable<string> SplitList(string list) =>
            (list ?? "").Split(new[] { ',', ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The engine's own twelve sequences of each length.
    /// </summary>
    [PropertyChoiceTitle("Default Sequences", "Default")]
    public class CorsiBlocksDefaultSequences : StimulusPropertyGroup, ICorsiBlocksSequences
    {
    }

    /// <summary>
    /// Sequences of block labels (1-9, A-C), comma-separated; lengths with none take the defaults.
    /// </summary>
    [PropertyChoiceTitle("Custom Sequences", "Custom")]
    [MultiLineStringFieldDisplay("Sequences", "Sequences (comma-separated)")]
    public class CorsiBlocksCustomSequences : StimulusPropertyGroup, ICorsiBlocksSequences
    {
        [DisplayInputField("Sequences")]
        public string Sequences { get; set; }

        /// <summary>
        /// Each token is one sequence, taken as written; nothing here checks its labels.
        /// </summary>
        public List<string> GetCustomSequencesList() => CorsiBlocksCustomTrialLength.SplitList(Sequences).ToList();
    }
}
