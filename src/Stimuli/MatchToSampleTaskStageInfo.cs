/*
 * Defines the editable settings of a match-to-sample stage in a battery. Class-level display
 * attributes give each setting a label, default and limits, and each property is tied to one of
 * them by the key in its DisplayInputField. Interface-typed properties are filled by picking one
 * of the types listed in their AppendSelection; these are the difficulty algorithm, item selector,
 * response options and stimulus options. GetDatasetList builds the choices for the Datasets
 * dropdown from a Resources asset, and PopulateModuleTypes reports this stage's module type to the
 * caller.
 */
using System.Collections.Generic;
using Algorithm;
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;
using MatchToSample;
using NewMuri;
using UnityEngine;

namespace Stimuli
{
    [PropertyChoiceTitle("Match to Sample Task", "MatchToSampleTask")]
    [PropertyChoiceInfo("Match to Sample Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Match to Sample Task")]
    [StringFieldDisplay("DatasetId", "Dataset ID", "LongMelodySet")]
    [StringDropdownDisplay("Datasets", "Datasets", null, false, nameof(GetDatasetList), false)]

    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [BoolDisplay("EnablePractice", "Enable Practice", true)]
    [BoolDisplay("EnableRemedial", "Enable Remedial", true)]
    [BoolDisplay("EnableAssessment", "Enable Assessment", true)]
    [IntFieldDisplay("TerminateAfterNTrials", "Terminate after N-Trials", 0, 0)]
    [DoubleFieldDisplay("MasterVolume", "Master Volume (negative values to reduce volume)", -3.1f, -80.0, double.MaxValue, "dB gain")]

    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("StimulusDisplayTime", "Stimulus Display Time", 2.0, 0, double.MaxValue, "s")]
    [BoolDisplay("DisableResponseDuringStim", "Disable Buttons During Stim Presentation", false)]
    [DoubleFieldDisplay("DelayDuration", "Response Delay Duration", 0.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTimeOutTime", "Response Timeout Time", 8.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Display Time", 0.5, 0.0, double.MaxValue, "s")]
    [BoolDisplay("UseFeedbackContinueButton", "Enable Press To Continue at End of Trial", false)]
    [BoolDisplay("FixedStimDuration", "Fixed Stim Duration", false)]
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1.0, 0.0, 1.0, "")]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0.0, 1.0, "")]

    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [BoolDisplay("UseAdaptiveDifficultyAlgorithm", "Use Adaptive Difficulty Algorithm", true)]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]
    [BoolDisplay("UseSubmitButton", "Use Submit Button", false)]
    [StringFieldDisplay("SubmitButtonText", "Submit Button Text", "SUBMIT")]

    [BoolDisplay("EnableSkip", "Enable Skip", true)]
    [StringFieldDisplay("SkipButtonKey", "Skip Button Key", "Q")]
    public class MatchToSampleTaskStageInfo : GeneralBatteryStageInfo
    {
        // This text is fixed, unlike the two labels below it.
        public override string DisplayStageTypeText => "Match to Sample Task";
        // DisplayText and DisplayName both read StageLabel, which this class does not declare, so
        // the two labels always match.
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        // DatasetId is free text defaulting to LongMelodySet, while Datasets below holds the
        // dropdown choice; nothing in this class links the two values.
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }

        [DisplayInputField("Datasets")]
        public string Datasets { get; set; }
        
        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }
        
        [DisplayInputField("TutorialMode")]
        public bool TutorialMode { get; set; }

        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }

        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        [DisplayInputField("EnableAssessment")]
        public bool EnableAssessment { get; set; }
        
        // Defaults to 0, and 0 is also its lowest allowed value.
        [DisplayInputField("TerminateAfterNTrials")]
        public int TerminateAfterNTrials { get; set; }

        [DisplayInputField("MasterVolume")]
        public double MasterVolume { get; set; }

        // The key UseAdaptiveDifficultyAlgorithm differs from the property name
        // UseDifficultyAlgorithm. The key is the string that matches the class-level BoolDisplay
        // entry.
        [DisplayInputField("UseAdaptiveDifficultyAlgorithm")]
        public bool UseDifficultyAlgorithm { get; set; }
        
        // Each listed type is one of the attribute-only match-to-sample subclasses above, so
        // choosing one picks a base algorithm together with that subclass's display defaults.
        [PropertyGroupTitle("Adaptive Difficulty Algorithm")]
        [AppendSelection(typeof(MatchToSampleBlockAccuracyAlgorithm), typeof(MatchToSampleStandardAlgorithm),
            typeof(MatchToSampleLivesDifficultyAlgorithm), typeof(MatchToSampleSimpleStaircaseAlgorithmClass),
            typeof(MatchToSampleFixedAlgorithm), typeof(MatchToSampleOnlineWeightedAlgorithm),
            typeof(MatchToSampleRecencyWeightedAlgorithm))]
        public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

        // Stored alongside Algorithm rather than instead of it, so both selections are kept
        // whatever UseDifficultyAlgorithm holds.
        [AppendSelection(typeof(Algorithm.ItemSelector.InOrderItemSelector),
            typeof(Algorithm.ItemSelector.ReverseOrderItemSelector), typeof(Algorithm.ItemSelector.PingPongItemSelector),
            typeof(Algorithm.ItemSelector.RandomWithReplacementItemSelector),
            typeof(Algorithm.ItemSelector.RandomWithoutReplacementItemSelector))]
        [PropertyGroupTitle("Trial Data Selection (if not using Difficulty Algorithm)")]
        public Algorithm.ItemSelector.IItemSelector ItemSelector { get; set; }

        // The timing values below are in seconds, have a floor of 0, and have no practical upper
        // limit.
        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }

        [DisplayInputField("StimulusDisplayTime")]
        public double StimulusDisplayTime { get; set; }

        [DisplayInputField("DisableResponseDuringStim")]
        public bool DisableResponseDuringStim { get; set; }

        [DisplayInputField("DelayDuration")]
        public double DelayDuration { get; set; }

        [DisplayInputField("ResponseTimeOutTime")]
        public double ResponseTimeOutTime { get; set; }

        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }

        [DisplayInputField("UseFeedbackContinueButton")]
        public bool UseFeedbackContinueButton { get; set; }

        [DisplayInputField("FixedStimDuration")]
        public bool FixedStimDuration { get; set; }

        // Only one type is offered, so the selection here is between that type and no choice
        // having been made.
        [PropertyGroupTitle("Feedback Settings")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        [DisplayInputField("EnabledResponseButtonOpacity")]
        public double EnabledResponseButtonOpacity { get; set; }

        [DisplayInputField("DisabledResponseButtonOpacity")]
        public double DisabledResponseButtonOpacity { get; set; }

        [DisplayInputField("UsingKeyboardInputs")]
        public bool UsingKeyboardInputs { get; set; }

        [DisplayInputField("UsingKeyboardTextLabels")]
        public bool UsingKeyboardTextLabels { get; set; }

        [DisplayInputField("UseSubmitButton")]
        public bool UseSubmitButton { get; set; }

        // Holds the label text even when UseSubmitButton is false; the default is SUBMIT.
        [DisplayInputField("SubmitButtonText")]
        public string SubmitButtonText { get; set; }
        
        [DisplayInputField("EnableSkip")]
        public bool EnableSkip { get; set; }

        // The key is kept as a string, here Q; no parsing of it happens in this class.
        [DisplayInputField("SkipButtonKey")]
        public string SkipButtonKey { get; set; }

        // Offers either the shared default response options or the match-to-sample custom ones,
        // both referenced by fully qualified names.
        [PropertyGroupTitle("Response Options")]
        [AppendSelection(
            typeof(SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions
                .SimpleStimulusResponseDefaultResponseOptions),
            typeof(SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions
                .MatchToSampleCustomResponseOptions))]
        public SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.
            ISimpleStimulusResponseResponseOptions ResponseOption { get; set; }

        // The same two-way choice as ResponseOption, between the shared default stimulus options
        // and MatchToSampleCustomStimOptions.
        [PropertyGroupTitle("Stimulus Options")]
        [AppendSelection(
            typeof(SimpleStimulusResponse.PART.StageInfoOptions.StimOptions.SimpleStimulusResponseDefaultStimOptions),
            typeof(MatchToSampleCustomStimOptions))]
        public SimpleStimulusResponse.PART.StageInfoOptions.StimOptions.ISimpleStimulusResponseStimulusOptions
            StimulusOption { get; set; }

        // Builds the option list for the Datasets dropdown: an empty first entry followed by the
        // Key of each dataset source in the loaded collection asset.
        public static List<string> GetDatasetList()
        {
            // The asset is looked up by its own type name. If no such asset exists under a
            // Resources folder, Load returns null and the loop below throws on member access.
            MatchToSampleDatasetSourceCollectionAsset datasetSourceCollection =
                Resources.Load<MatchToSampleDatasetSourceCollectionAsset>(
                    nameof(MatchToSampleDatasetSourceCollectionAsset));
            List<string> datasetsIDs = new List<string>();
            // This leading entry means the list always has at least one item, even when the
            // collection has no sources, and the dataset keys start at index 1.
            datasetsIDs.Add("");
            // Keys are appended in the collection's enumeration order, and duplicates are not
            // filtered out.
            foreach (var datasetSource in datasetSourceCollection.datasetSourceAssets)
            {
                datasetsIDs.Add(datasetSource.Key);
            }

            return datasetsIDs;
        }
        
        // Appends to the caller-owned collection instead of replacing it, so whatever the caller
        // has already added remains.
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.MatchToSample);
        }
        
    }
}
