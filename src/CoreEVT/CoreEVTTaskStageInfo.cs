/*
 * Describes a CoreEVT stage as an editable record. Class-level display attributes declare each
 * editable field with a label and default, plus a minimum, maximum and unit for numbers, and each
 * property marked DisplayInputField with the same key holds that field's value. Interface-typed
 * properties carry AppendSelection, which lists the concrete types offered for that setting,
 * grouped under a PropertyGroupTitle. The "Datasets" dropdown names GetDatasetList as the method
 * that supplies its entries, and PopulateModuleTypes reports the CoreEVT module for the stage.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using CoreEVT;
using UnityEngine;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using NewMuri;
using PopupScreen;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;

namespace Stimuli
{
    // The stage CoreEVTTaskModePanel reads. Each display attribute's first string is the key that
    // a DisplayInputField below binds to. The timings are floats because CoreEVTTimingConfig
    // holds floats.
    [
        PropertyChoiceTitle("CoreEVT Task", "CoreEVTTask"),
        PropertyChoiceInfo("CoreEVT Task"),
        StringFieldDisplay("StageLabel", "Stage Label", "CoreEVT Task"),
        StringFieldDisplay("DatasetId", "Dataset ID", "default"),
        StringDropdownDisplay("Datasets", "Datasets", null, false, "GetDatasetList"),
        BoolDisplay("TaskOnly", "Task Only", false),
        BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false),
        BoolDisplay("EnablePractice", "Enable Practice", true),
        BoolDisplay("EnableRemedial", "Enable Remedial", true),
        BoolDisplay("EnableAssessment", "Enable Assessment", true),
        DoubleFieldDisplay("ITIDuration", "ITI Duration", 1, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("StimulusDisplayTime", "Stimulus Display Time", 2, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("ResponseDelayDuration", "Response Delay Duration", 0, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("ResponseTimeOutTime", "Response Timeout Time", 8, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("FeedbackDuration", "Feedback Display Time", 0.5f, 0, double.MaxValue, "s"),
        BoolDisplay("FixedStimDuration", "Fixed Stim Duration", true),
        BoolDisplay("UseFeedbackContinueButton", "Enable Press To Continue at End of Trial", false),
        DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1, 0, 1, ""),
        DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0, 1, ""),
        BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false),
        BoolDisplay("UseAdaptiveDifficultyAlgorithm", "Use Adaptive Difficulty Algorithm", true),
        BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false),
        BoolDisplay("UseSubmitButton", "Use Submit Button", false),
        StringFieldDisplay("SubmitButtonText", "Submit Button Text", "SUBMIT"),
        BoolDisplay("EnableSkip", "Enable Skip", true),
        StringFieldDisplay("SkipButtonKey", "Skip Button Key", "Q"),
        BoolDisplay("EnableReplay", "Enable Replay", false),
        BoolDisplay("DisableResponseDuringStim", "Disable Buttons During Stim Presentation", false),
        BoolDisplay("UnlimitedResponseTime", "Unlimited Response Time", false)
    ]
    public class CoreEVTTaskStageInfo : GeneralBatteryStageInfo
    {
        // A fixed type label, unlike DisplayText and DisplayName, which follow the stage's label.
        public override string DisplayStageTypeText => "CoreEVT Task";

        // Both return the inherited StageLabel, so editing the label changes both.
        public override string DisplayText => this.StageLabel;
        public override string DisplayName => this.StageLabel;

        // Free text with the default "default"; it is separate from the Datasets dropdown value
        // below.
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }
        // Holds the one entry chosen from the list GetDatasetList returns; the blank entry at its
        // head means none was chosen.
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

        // The key differs from the property name; the key is what ties it to the attribute, whose
        // default is true.
        [DisplayInputField("UseAdaptiveDifficultyAlgorithm")]
        public bool UseDifficultyAlgorithm { get; set; }
        // Offers exactly four algorithm types for this setting.
        [PropertyGroupTitle("Adaptive Difficulty Algorithm"),
        AppendSelection(
            typeof(SimpleStaircaseDifficultyAlgorithm),
            typeof(FixedTrialsDifficultyAlgorithm),
            typeof(OnlineWeightedAccuracyAlgorithm),
            typeof(RecencyWeightedAccuracyAlgorithm))]
        public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

        // Offers five item selector types; the group title ties their use to the difficulty
        // algorithm being off.
        [
            AppendSelection(
                typeof(InOrderItemSelector),
                typeof(ReverseOrderItemSelector),
                typeof(PingPongItemSelector),
                typeof(RandomWithReplacementItemSelector),
                typeof(RandomWithoutReplacementItemSelector)),
            PropertyGroupTitle("Trial Data Selection (if not using Difficulty Algorithm)")]
        public IItemSelector ItemSelector { get; set; }

        // All five timings are in seconds, with 0 as the minimum and no practical maximum;
        // defaults are ITI 1, stimulus 2, response delay 0, timeout 8 and feedback 0.5.
        [DisplayInputField("ITIDuration")]
        public float ITIDuration { get; set; }
        [DisplayInputField("StimulusDisplayTime")]
        public float StimulusDisplayTime { get; set; }
        [DisplayInputField("ResponseDelayDuration")]
        public float ResponseDelayDuration { get; set; }
        [DisplayInputField("ResponseTimeOutTime")]
        public float ResponseTimeOutTime { get; set; }
        [DisplayInputField("FeedbackDuration")]
        public float FeedbackDuration { get; set; }
        // Defaults to true.
        [DisplayInputField("FixedStimDuration")]
        public bool FixedStimDuration { get; set; }

        [DisplayInputField("UseFeedbackContinueButton")]
        public bool UseFeedbackContinueButton { get; set; }
        [PropertyGroupTitle("Feedback Settings"),
        AppendSelection(
            typeof(MuriFeedbackSettings)
        )]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        // Both opacities are bounded to 0 to 1, with defaults 1 for enabled buttons and 0.25 for
        // disabled ones.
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
        [DisplayInputField("SubmitButtonText")]
        public string SubmitButtonText { get; set; }
        [DisplayInputField("EnableSkip")]
        public bool EnableSkip { get; set; }
        // Defaults to "Q"; skipping itself defaults to enabled.
        [DisplayInputField("SkipButtonKey")]
        public string SkipButtonKey { get; set; }
        [DisplayInputField("EnableReplay")]
        public bool EnableReplay { get; set; }
        [DisplayInputField("DisableResponseDuringStim")]
        public bool DisableResponseDuringStim { get; set; }
        // Defaults to false, so by default the response timeout applies.
        [DisplayInputField("UnlimitedResponseTime")]
        public bool UnlimitedResponseTime { get; set; }

        // Offers the default response options or the CoreEVT custom ones.
        [PropertyGroupTitle("Response Options"),
         AppendSelection(
             typeof(SimpleStimulusResponseDefaultResponseOptions),
             typeof(CoreEVTCustomResponseOptions)
         )]
        public ISimpleStimulusResponseResponseOptions ResponseOption { get; set; }

        [PropertyGroupTitle("Stimulus Options"),
         AppendSelection(
             typeof(SimpleStimulusResponseDefaultStimOptions)
         )]
        public ISimpleStimulusResponseStimulusOptions StimulusOption { get; set; }

        // Offers one popup screen type.
        [PropertyGroupTitle("Popup Screen"),
         AppendSelection(
             typeof(PopupScreenDefault)
         )]
        public IPopupScreen PopupScreen { get; set; }

        // One blank entry first, then every key in the collection asset.
        public static List<string> GetDatasetList()
        {
            // Loads the asset named "CoreEVTDatasetSourceCollectionAsset" from the project's
            // Resources folders on each call.
            CoreEVTDatasetSourceCollectionAsset datasetSourceCollection = Resources.Load<CoreEVTDatasetSourceCollectionAsset>("CoreEVTDatasetSourceCollectionAsset");
            List<string> datasetNames = new List<string>();
            // The blank entry lets the dropdown show no dataset chosen.
            datasetNames.Add("");
            // Only the keys are listed; the dataset source assets themselves are not loaded here.
            foreach (KeyValuePair<string, CoreEVTDatasetSourceAsset> source in datasetSourceCollection.datasetSourceAssets)
            {
                datasetNames.Add(source.Key);
            }
            return datasetNames;
        }

        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            // Adds one entry to the caller's collection without clearing what is already there.
            moduleTypes.Add(ModuleType.CoreEVT);
        }
    }
}
