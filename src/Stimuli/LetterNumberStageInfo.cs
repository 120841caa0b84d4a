/*
 * Holds the settings and results of the letter/number stage. The inputs are bound to editor fields
 * by key: score display, end-screen skipping, a lives option, sequence length bounds, and audio
 * on/off, voice and level. Eight integer results are bound as outputs, and each is paired with a
 * string property marked as that output's key. The task reports all results in one NotifyStats
 * call after the stage completes. The inherited stage label supplies both display strings.
 */
using Stimuli.LetterNumber;
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli
{
    [PropertyChoiceTitle("Letter/Number Task", "LetterNumberTask")]
    [PropertyChoiceInfo("The Letter/Number Task")]
    [BoolDisplay("SkipEndScreen", "Skip End Screen", false)]
    [BoolDisplay("ShowScore", "Show Score", true)]
    [BoolDisplay("EnableLivesAlgorithm", "Enable Lives Algorithm", false)]
    [IntFieldDisplay("MinSequenceLength", "Minimum Sequence Length", 4, int.MinValue)]
    [IntFieldDisplay("MaxSequenceLength", "Maximum Sequence Length", 8, int.MinValue)]
    [BoolDisplay("EnableAudio", "Enable Audio", false)]
    [EnumDropdownDisplay("AudioGender", "Gender", 0, "GetAudioGender")]
    [IntFieldDisplay("AudioSoundLevel", "Audio Sound Level", 75, 45, 90, "dB")]
    [StringFieldDisplay("LongestPerfectSequenceLength", "Longest Perfect Sequence Length Output")]
    [StringFieldDisplay("LetterNumberHits", "Letter Number Hits Output")]
    [StringFieldDisplay("LetterNumberMisses", "Letter Number Misses Output")]
    [StringFieldDisplay("StartingSequenceLength", "Starting Sequence Length Output")]
    [StringFieldDisplay("EndingSequenceLength", "Ending Sequence Length Output")]
    [StringFieldDisplay("ImperfectTrials", "Imperfect Trials Output")]
    [StringFieldDisplay("CorrectResponsesCorrectSpot", "Correct Responses Correct Spot Output")]
    [StringFieldDisplay("CorrectResponsesWrongSpot", "Correct Responses Wrong Spot Output")]

    [StringFieldDisplay("StageLabel", "Stage Label", "Letter/Number Task")]

    public class LetterNumberStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("ShowScore")]
        public bool ShowScore { get; set; }

        [DisplayInputField("SkipEndScreen")]
        public bool SkipEndScreen { get; set; }

        [DisplayInputField("EnableLivesAlgorithm")]
        public bool EnableLivesAlgorithm { get; set; }

        // MinSequenceLength and MaxSequenceLength are independent fields. Nothing in this class
        // requires the minimum to stay at or below the maximum, because CurrentValuesValid accepts
        // every state.
        [DisplayInputField("MinSequenceLength")]
        public int MinSequenceLength { get; set; }

        [DisplayInputField("MaxSequenceLength")]
        public int MaxSequenceLength { get; set; }

        [DisplayInputField("EnableAudio")]
        public bool EnableAudio { get; set; }

        // Stored as the LetterNumberGender enum. The dropdown's choices come from GetAudioGender,
        // which the EnumDropdownDisplay attribute names.
        [DisplayInputField("AudioGender")]
        public LetterNumberGender AudioGender { get; set; }

        // The editor field labels this value in dB. The property itself stores whatever it is
        // given without clamping.
        [DisplayInputField("AudioSoundLevel")]
        public int AudioSoundLevel { get; set; }


        // Each output is a pair: the int result that NotifyStats writes, and a string Key property
        // that the editor binds as that output's key. The same pattern repeats for all eight
        // results below.
        [OutputField("LongestPerfectSequenceLength")]
        public int LongestPerfectSequenceLength { get; set; }

        [DisplayOutputFieldKey("LongestPerfectSequenceLength")]
        public string LongestPerfectSequenceLengthKey { set; get; }


        [OutputField("LetterNumberHits")]
        public int LetterNumberHits { get; set; }

        [DisplayOutputFieldKey("LetterNumberHits")]
        public string LetterNumberHitsKey { get; set; }


        [OutputField("LetterNumberMisses")]
        public int LetterNumberMisses { get; set; }

        [DisplayOutputFieldKey("LetterNumberMisses")]
        public string LetterNumberMissesKey { get; set; }


        [OutputField("StartingSequenceLength")]
        public int StartingSequenceLength { get; set; }

        [DisplayOutputFieldKey("StartingSequenceLength")]
        public string StartingSequenceLengthKey { get; set; }


        [OutputField("EndingSequenceLength")]
        public int EndingSequenceLength { get; set; }

        [DisplayOutputFieldKey("EndingSequenceLength")]
        public string EndingSequenceLengthKey { get; set; }


        [OutputField("ImperfectTrials")]
        public int ImperfectTrials { get; set; }

        [DisplayOutputFieldKey("ImperfectTrials")]
        public string ImperfectTrialsKey { get; set; }


        [OutputField("CorrectResponsesCorrectSpot")]
        public int CorrectResponsesCorrectSpot { get; set; }

        [DisplayOutputFieldKey("CorrectResponsesCorrectSpot")]
        public string CorrectResponsesCorrectSpotKey { get; set; }


        [OutputField("CorrectResponsesWrongSpot")]
        public int CorrectResponsesWrongSpot { get; set; }

        [DisplayOutputFieldKey("CorrectResponsesWrongSpot")]
        public string CorrectResponsesWrongSpotKey { get; set; }


        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        // Always returns true, so no combination of inputs is rejected at this level.
        public override bool CurrentValuesValid()
        {
            return true;
        }

        // Empty on purpose: this stage adds nothing to the rectifier, unlike
        // LocalAssessmentStageInfo, which forwards it to its assessment.
        public override void UpdateStateVarRectifier(InputRectificationContainer a)
        {
        }

        public override string DisplayStageTypeText => "Letter Number Task";

        // Each pair carries the enum value cast to int, so the stored integer converts back to
        // LetterNumberGender. A new list is built on every call, so callers can change it without
        // affecting others.
        public static List<ValueNamePair> GetAudioGender()
        {
            return new()
            {
                new ValueNamePair((int)LetterNumberGender.Male, "Male"),
                new ValueNamePair((int)LetterNumberGender.Female, "Female")
            };
        }


        // Adds the LetterNumber module type to the caller's collection and leaves existing entries
        // untouched.
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.LetterNumber);
        }

        /// <summary>
        /// Records the stats reported after a stage has been completed
        /// </summary>
        public void NotifyStats(int longestPerfectSequenceLength, int hitCount, int missCount, int startingSequenceLength, int endingSequenceLength, int imperfectTrials, int correctResponsesCorrectSpot, int correctResponsesWrongSpot)
        {
            // Overwrites all eight outputs in one call. If it is called twice, only the second
            // call's values remain.
            LongestPerfectSequenceLength = longestPerfectSequenceLength;
            LetterNumberHits = hitCount;
            LetterNumberMisses = missCount;
            StartingSequenceLength = startingSequenceLength;
            EndingSequenceLength = endingSequenceLength;
            ImperfectTrials = imperfectTrials;
            CorrectResponsesCorrectSpot = correctResponsesCorrectSpot;
            CorrectResponsesWrongSpot = correctResponsesWrongSpot;
        }
    }
}
