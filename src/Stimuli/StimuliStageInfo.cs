/*
 * Defines the editable configuration for a Core Gilt Task stage and the seven difficulty algorithm
 * variants it can choose from. Class-level display attributes declare each field's key, label,
 * default and bounds, and each scalar property is bound to one of them by a DisplayInputField with
 * the same key string. Polymorphic settings such as the algorithm, item selector, feedback,
 * response and stimulus options are filled by picking one type from an AppendSelection list.
 * Dropdown choices come from static methods named by string in the attributes: GetFont,
 * GetFontStyle and GetDatasetList.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using RALNOFEN.Parameters;
using CoreGilt;
using NewMuri;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TMPro;
using UnityEngine;

namespace Stimuli
{
    // The first argument of each display attribute is the key that a property's DisplayInputField
    // must repeat exactly, so renaming a key means changing both places.
    [PropertyChoiceTitle("Core Gilt Task", "CoreGiltTask", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("Core Gilt Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Core Gilt Task")]
    [StringFieldDisplay("DatasetId", "Dataset ID", "Set1")]
    [StringDropdownDisplay("Datasets", "Datasets", null, false, "GetDatasetList", false)]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 1.0, 0f, double.MaxValue, "s")]
    [DoubleFieldDisplay("StimulusDisplayTime", "Stimulus Display Time", 2.0, 0f, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTimeOutTime", "Response Timeout Time", 8.0, 0f, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Display Time", 0.5, 0f, double.MaxValue, "s")]
    [BoolDisplay("UseFeedbackContinueButton", "Enable Press To Continue at End of Trial", false)]
    [BoolDisplay("FixedStimDuration", "Fixed Stim Duration", false)]
    [BoolDisplay("UnlimitedStimDuration", "Unlimited Stim Duration", false)]
    [BoolDisplay("UnlimitedResponseDuration", "Unlimited Response Duration", false)]
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1.0, 0f, 1f)]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0f, 1f)]
    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [BoolDisplay("UseAdaptiveDifficultyAlgorithm", "Use Adaptive Difficulty Algorithm", true)]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]
    [BoolDisplay("UseSubmitButton", "Use Submit Button", false)]
    [StringFieldDisplay("SubmitButtonText", "Submit Button Text", "SUBMIT")]
    [BoolDisplay("EnableSkip", "Enable Skip", true)]
    [StringFieldDisplay("SkipButtonKey", "Skip Button Key", "Q")]
    [DoubleFieldDisplay("ResponseButtonSize", "Response Button Size", 1.0, 0f, double.MaxValue, "")]
    [EnumDropdownDisplay("FontName", "Font Name", CoreGiltTaskConfig.CoreGiltFonts.OpenSans, "GetFont")]
    [EnumDropdownDisplay("FontStyle", "Font Style", FontStyles.Normal, "GetFontStyle")]
    [IntFieldDisplay("FontSize", "Font Size", 40, int.MinValue, int.MaxValue, "")]
    public class CoreGiltTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Fixed text naming the stage type, independent of any user setting.
        /// </summary>
        public override string DisplayStageTypeText => "Core Gilt Task";
        /// <summary>
        /// Both the display text and the name return StageLabel, so they change together whenever
        /// the label is edited.
        /// </summary>
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }

        /// <summary>
        /// Filled from the dropdown whose choices GetDatasetList builds, which is named in the
        /// StringDropdownDisplay attribute.
        /// </summary>
        [DisplayInputField("Datasets")]
        public string Datasets { get; set; }

        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

        [DisplayInputField("TutorialMode")]
        public bool TutorialMode { get; set; }

        [DisplayInputField("EnableAssessment")]
        public bool EnableAssessment { get; set; }

        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }

        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        /// <summary>
        /// The property name differs from its key "UseAdaptiveDifficultyAlgorithm"; binding goes by
        /// the key string, not the property name.
        /// </summary>
        [DisplayInputField("UseAdaptiveDifficultyAlgorithm")]
        public bool UseDifficultyAlgorithm { get; set; }

        /// <summary>
        /// Only the seven types listed here are offered as choices, all declared at the end of this
        /// file; a new algorithm variant must be added to this list to become selectable.
        /// </summary>
        [PropertyGroupTitle("Adaptive Difficulty Algorithm", "")]
        [AppendSelection(typeof(CoreGiltBlockAccuracyAlgorithm),
                         typeof(CoreGiltStandardAlgorithm),
                         typeof(CoreGiltLivesDifficultyAlgorithm),
                         typeof(CoreGiltSimpleStaircaseAlgorithmClass),
                         typeof(CoreGiltFixedAlgorithm),
                         typeof(CoreGiltOnlineWeightedAlgorithm),
                         typeof(CoreGiltRecencyWeightedAlgorithm)
            )]
        public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

        /// <summary>
        /// Its group title ties this selector to the case where the difficulty algorithm is off,
        /// but nothing in this class enforces that.
        /// </summary>
        [AppendSelection(typeof(InOrderItemSelector),
                         typeof(ReverseOrderItemSelector),
                         typeof(PingPongItemSelector),
                         typeof(RandomWithReplacementItemSelector),
                         typeof(RandomWithoutReplacementItemSelector)
        )]
        [PropertyGroupTitle("Trial Data Selection (if not using Difficulty Algorithm)", "")]
        public IItemSelector ItemSelector { get; set; }

        //--------------------------------------------------------------
        //  Timing
        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }               //in seconds

        /// <summary>
        /// Defaults to 2.0 s, with no upper limit beyond double.MaxValue.
        /// </summary>
        [DisplayInputField("StimulusDisplayTime")]
        public double StimulusDisplayTime { get; set; }     //in seconds

        /// <summary>
        /// Defaults to 8.0 s, four times the default stimulus display time.
        /// </summary>
        [DisplayInputField("ResponseTimeOutTime")]
        public double ResponseTimeOutTime { get; set; }     //in seconds

        /// <summary>
        /// Defaults to 0.5 s.
        /// </summary>
        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }        //in seconds

        /// <summary>
        /// Defaults to off.
        /// </summary>
        [DisplayInputField("UseFeedbackContinueButton")]
        public bool UseFeedbackContinueButton { get; set; }

        /// <summary>
        /// These three duration flags default to off and are stored here without being checked
        /// against each other or against the timing values.
        /// </summary>
        [DisplayInputField("FixedStimDuration")]
        public bool FixedStimDuration { get; set; }

        [DisplayInputField("UnlimitedStimDuration")]
        public bool UnlimitedStimDuration { get; set; }

        [DisplayInputField("UnlimitedResponseDuration")]
        public bool UnlimitedResponseDuration { get; set; }

        /// <summary>
        /// Only MuriFeedbackSettings can be chosen, so the property is typed to that class rather
        /// than an interface.
        /// </summary>
        [PropertyGroupTitle("Feedback Settings", "")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        //-------------------------------------------------------------- 
        //  View Settings
        [DisplayInputField("EnabledResponseButtonOpacity")]
        public double EnabledResponseButtonOpacity { get; set; }

        /// <summary>
        /// Bounded 0 to 1 like the enabled opacity; the defaults are 1.0 when enabled and 0.25 when
        /// disabled.
        /// </summary>
        [DisplayInputField("DisabledResponseButtonOpacity")]
        public double DisabledResponseButtonOpacity { get; set; }

        [DisplayInputField("UsingKeyboardInputs")]
        public bool UsingKeyboardInputs { get; set; }

        [DisplayInputField("UsingKeyboardTextLabels")]
        public bool UsingKeyboardTextLabels { get; set; }

        [DisplayInputField("UseSubmitButton")]
        public bool UseSubmitButton { get; set; }

        /// <summary>
        /// Default label "SUBMIT".
        /// </summary>
        [DisplayInputField("SubmitButtonText")]
        public string SubmitButtonText { get; set; }

        [DisplayInputField("EnableSkip")]
        public bool EnableSkip { get; set; }

        /// <summary>
        /// Stored as a string defaulting to "Q" rather than as a key code.
        /// </summary>
        [DisplayInputField("SkipButtonKey")]
        public string SkipButtonKey { get; set; }

        /// <summary>
        /// Unitless, defaulting to 1.0.
        /// </summary>
        [DisplayInputField("ResponseButtonSize")]
        public double ResponseButtonSize { get; set; }

        /// <summary>
        /// Choices come from GetFont, named by string in the attribute, so renaming that method
        /// breaks the dropdown.
        /// </summary>
        [DisplayInputField("FontName")]
        public CoreGiltTaskConfig.CoreGiltFonts FontName { get; set; }

        [DisplayInputField("FontStyle")]
        public FontStyles FontStyle { get; set; }

        [DisplayInputField("FontSize")]
        public int FontSize { get; set; }

        /// <summary>
        /// Builds the font dropdown by pairing each enum value, cast to int, with a display name;
        /// the attribute looks this method up by the name "GetFont".
        /// </summary>
        public static List<ValueNamePair> GetFont()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)CoreGiltTaskConfig.CoreGiltFonts.OpenSans, "OpenSans"),
                new ValueNamePair((int)CoreGiltTaskConfig.CoreGiltFonts.Ariel, "Ariel")
            };
        }

        /// <summary>
        /// Builds the font style dropdown the same way from TMPro FontStyles values and is looked
        /// up by the name "GetFontStyle".
        /// </summary>
        public static List<ValueNamePair> GetFontStyle()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)FontStyles.UpperCase, "Uppercase"),
                new ValueNamePair((int)FontStyles.LowerCase, "Lowercase")
            };
        }

        //--------------------------------------------------------------
        //  Choosable Features:    Response Buttons
        [PropertyGroupTitle("Response Options", "")]
        [AppendSelection(typeof(SimpleStimulusResponseDefaultResponseOptions),
                         typeof(CoreGiltCustomResponseOptions)
        )]
        public ISimpleStimulusResponseResponseOptions ResponseOption { get; set; }

        //--------------------------------------------------------------
        //  Choosable Features:  Stim Options
        [PropertyGroupTitle("Stimulus Options", "")]
        [AppendSelection(typeof(SimpleStimulusResponseDefaultStimOptions),
                         typeof(CoreGiltCustomStimOptions)
        )]
        public ISimpleStimulusResponseStimulusOptions StimulusOption { get; set; }







        /// <summary>
        /// Builds the Datasets dropdown: an empty first entry followed by one entry per key in the
        /// loaded dataset collection.
        /// </summary>
        public static List<string> GetDatasetList()
        {
            // Resources.Load returns null when no asset of this type exists under this name, and
            // the loop's member access then throws, so the asset must sit in a Resources folder.
            CoreGiltDatasetSourceCollectionAsset list = Resources.Load<CoreGiltDatasetSourceCollectionAsset>("GiltDatasetSourceCollectionAsset");
            var options = new List<string>();
            // The leading empty string gives the dropdown a blank choice ahead of every dataset
            // key.
            options.Add("");
            // Keys appear in the order the collection enumerates them; values are not read.
            foreach (var kvp in list.datasetSourceAssets)
            {
                options.Add(kvp.Key);
            }
            return options;
        }
    }


    /// <summary>
    /// Defaults pair a 5-trial block with a threshold of 3 correct, so 3 of 5, or 60 percent, is
    /// needed to advance, starting at level 1 with a maximum of 10.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, int.MaxValue)]
    [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 1, int.MaxValue)]
    [IntFieldDisplay("TrialsPerBlock", "Trials Per Block", 5, 1, int.MaxValue)]
    [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 3, 1, int.MaxValue)]
    [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
    public class CoreGiltBlockAccuracyAlgorithm : BlockAccuracyAlgorithm
    {
    }

    /// <summary>
    /// Levels run from 1 to 15 by default with 2 trials per level and 1 correct needed; the
    /// always-advance level defaults to 4 and cannot be set below 2.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 15, 1, 15)]
    [IntFieldDisplay("TrialsPerLevel", "Trials Per Level", 2, 1, int.MaxValue)]
    [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct to Advance", 1, 1, int.MaxValue)]
    [IntFieldDisplay("AlwaysAdvancedToDifficulty", "Always Advance To Level", 4, 2, int.MaxValue)]
    [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
    public class CoreGiltStandardAlgorithm : StandardDifficultyProgressionAlgorithm
    {
    }

    /// <summary>
    /// Defaults give 2 lives across levels 1 to 10, stepping down after 2 consecutive incorrect
    /// answers and stopping after 2 correct at the maximum level.
    /// </summary>
    [IntFieldDisplay("NumLives", "Num Lives", 2, 1, int.MaxValue)]
    [IntFieldDisplay("MinimumDifficulty", "Minimum Level", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 1, 15)]
    [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 1, 1, int.MaxValue)]
    [IntFieldDisplay("NumConsecutiveIncorrectToLoseLife", "Consecutive Incorrect To Step Down", 2, 1, int.MaxValue)]
    [IntFieldDisplay("MinCorrectAtMaxDifficultyToStop", "Min Correct At Max Level", 2, 1, int.MaxValue)]
    public class CoreGiltLivesDifficultyAlgorithm : LivesDifficultyAlgorithm
    {
    }

    /// <summary>
    /// Same attributes as the staircase variant in CoreGiltStageInfo.cs: the start and minimum stay
    /// within 1 to 10, the maximum within 2 to 15, and steps of 1 follow 2 hits or 2 errors.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 10)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 10)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 15, 2, 15)]
    [IntFieldDisplay("NumHitsToProgress", "NumHitsToProgress", 2, 2, 10)]
    [IntFieldDisplay("NumErrorsToRegress", "NumErrorsToRegress", 2, 2, 10)]
    [IntFieldDisplay("ProgressionStepSize", "ProgressionStepSize", 1, 1, 10)]
    [IntFieldDisplay("RegressionStepSize", "RegressionStepSize", 1, 1, 10)]
    public class CoreGiltSimpleStaircaseAlgorithmClass : SimpleStaircaseDifficultyAlgorithm
    {
    }

    /// <summary>
    /// Trial counts 2 through 10 are given as a single comma-separated string.
    /// </summary>
    [StringFieldDisplay("Trials", "Trials", "2, 3, 4, 5, 6, 7, 8, 9, 10")]
    public class CoreGiltFixedAlgorithm : FixedTrialsDifficultyAlgorithm
    {
    }


    /// <summary>
    /// Start, minimum and maximum difficulty all default to 1 within 1 to 15; the cutoffs 0.6 and
    /// 0.8, the ratios and Beta are each bounded 0 to 1.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0f, 1f)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0f, 1f)]
    [DoubleFieldDisplay("StartingRatio", "StartingRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio", 0.82, 0f, 1f)]
    [DoubleFieldDisplay("Beta", "Beta", 0.95, 0f, 1f)]
    public class CoreGiltOnlineWeightedAlgorithm : OnlineWeightedAccuracyAlgorithm
    {
    }


    /// <summary>
    /// Like the online-weighted variant but with InitialRatio and ProgressionRatio, both 0.75, in
    /// place of StartingRatio.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0f, 1f)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0f, 1f)]
    [DoubleFieldDisplay("InitialRatio", "InitialRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay("ProgressionRatio", "ProgressionRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio", 0.82, 0f, 1f)]
    [DoubleFieldDisplay("Beta", "Beta", 0.95, 0f, 1f)]
    public class CoreGiltRecencyWeightedAlgorithm : RecencyWeightedAccuracyAlgorithm
    {
    }
}
