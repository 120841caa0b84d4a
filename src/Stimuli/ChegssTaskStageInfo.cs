/*
 * Defines the settings of a Chegss task stage as they are displayed for editing. The class-level
 * attribute list declares each simple field by key, with its label, default and range. Each
 * property's DisplayInputField names the key it binds to. Interface-typed properties instead carry
 * AppendSelection lists, which offer a fixed set of concrete types, including the seven algorithm
 * classes from ChegssCustomAlgorithms. GetDatasetList supplies the dataset dropdown from a
 * Resources asset, and PopulateModuleTypes reports ModuleType.Chegss for the stage.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using Chegss;
using UnityEngine;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using NewMuri;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;

namespace Stimuli
{
    // The Datasets dropdown refers to GetDatasetList only by the string "GetDatasetList", so
    // renaming that method without changing this string leaves the name unmatched. Some defaults
    // are float literals widened to double: 0.75f and 0.5f are exact, but 0.2f becomes about
    // 0.2000000029802322. Volumes may go as low as -80, and the two opacities are limited to 0..1.
    [
        PropertyChoiceTitle("Chegss Task", "ChegssTask"),
        PropertyChoiceInfo("Chegss Task"),
        StringFieldDisplay("StageLabel", "Stage Label", "Chegss Task"),
        //Custom Fields
        StringFieldDisplay("DatasetId", "Dataset ID", "LongMelodySet"),
        StringDropdownDisplay("Datasets", "Datasets", null, false, "GetDatasetList"),
        BoolDisplay("TaskOnly", "Task Only", false),
        BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false),
        BoolDisplay("EnablePractice", "Enable Practice", true),
        BoolDisplay("EnableRemedial", "Enable Remedial", true),
        BoolDisplay("EnableAssessment", "Enable Assessment", true),
        IntFieldDisplay("TerminateAfterNTrials", "Terminate after N-Trials", 0, 0, int.MaxValue, ""),
        DoubleFieldDisplay("MasterVolume", "Master Volume", 0.75f, -80, double.MaxValue, "db"),
        DoubleFieldDisplay("NoiseVolume", "Noise Volume", 0.2f, -80, double.MaxValue, "db"),
        DoubleFieldDisplay("ITIDuration", "ITI Duration", 1, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("WordDelayDuration", "Word Delay Duration", 1, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("DelayDuration", "Response Delay Duration", 0, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("ResponseTimeOutTime", "Response Timeout Time", 15, 0, double.MaxValue, "s"),
        DoubleFieldDisplay("FeedbackDuration", "Feedback Display Time", 0.5f, 0, double.MaxValue, "s"),
        BoolDisplay("UseFeedbackContinueButton", "Enable Press To Continue at End of Trial", false),
        BoolDisplay("FixedStimDuration", "Fixed Stim Duration", false),
        DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1, 0, 1, ""),
        DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0, 1, ""),
        BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false),
        BoolDisplay("UseAdaptiveDifficultyAlgorithm", "Use Adaptive Difficulty Algorithm", true),
        BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false),

        BoolDisplay("UseSubmitButton", "Use Submit Button", false),
        StringFieldDisplay("SubmitButtonText", "Submit Button Text", "SUBMIT"),

        BoolDisplay("EnableSkip", "Enable Skip", true),
        StringFieldDisplay("SkipButtonKey", "Skip Button Key", "Q")
    ]
    public class ChegssTaskStageInfo : GeneralBatteryStageInfo
    {

        // This is a fixed type label, independent of the editable StageLabel.
        public override string DisplayStageTypeText => "Chegss Task";

        // DisplayText and DisplayName both return StageLabel, so editing the "Stage Label" field
        // (default "Chegss Task") changes both at once.
        public override string DisplayText => this.StageLabel;
        public override string DisplayName => this.StageLabel;

        //Custom Fields
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }
        // This holds the value chosen in the dropdown built from GetDatasetList, separate from the
        // free-text DatasetId above.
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
        // 0 is both the default and the lowest accepted value.
        [DisplayInputField("TerminateAfterNTrials")]
        public int TerminateAfterNTrials { get; set; }
        [DisplayInputField("MasterVolume")]
        public double MasterVolume { get; set; }
        [DisplayInputField("NoiseVolume")]
        public double NoiseVolume { get; set; }
        // The property name differs from its key UseAdaptiveDifficultyAlgorithm. Binding goes by
        // the key, so the property can be renamed while the key stays the same.
        [DisplayInputField("UseAdaptiveDifficultyAlgorithm")]
        public bool UseDifficultyAlgorithm { get; set; }
        // Exactly the seven Chegss algorithm subclasses are offered. A new variant must be added
        // to this list before it can be selected.
        [PropertyGroupTitle("Adaptive Difficulty Algorithm"),
        AppendSelection(
            typeof(ChegssBlockAccuracyAlgorithm),
            typeof(ChegssStandardAlgorithm),
            typeof(ChegssLivesDifficultyAlgorithm),
            typeof(ChegssSimpleStaircaseAlgorithmClass),
            typeof(ChegssFixedAlgorithm),
            typeof(ChegssOnlineWeightedAlgorithm),
            typeof(ChegssRecencyWeightedAlgorithm))]
        public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

        // Five item selector types are offered. The group title is display text and does not
        // itself switch this property on or off.
        [
            AppendSelection(
                typeof(InOrderItemSelector),
                typeof(ReverseOrderItemSelector),
                typeof(PingPongItemSelector),
                typeof(RandomWithReplacementItemSelector),
                typeof(RandomWithoutReplacementItemSelector)),
            PropertyGroupTitle("Trial Data Selection (if not using Difficulty Algorithm)")]
        public IItemSelector ItemSelector { get; set; }
        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }
        [DisplayInputField("WordDelayDuration")]
        public double WordDelayDuration { get; set; }
        [DisplayInputField("DelayDuration")]
        public double DelayDuration { get; set; }
        [DisplayInputField("ResponseTimeOutTime")]
        public double ResponseTimeOutTime { get; set; }

        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }

        [DisplayInputField("UseFeedbackContinueButton")]
        public bool UseFeedbackContinueButton { get; set; }

        // The list holds a single type, so MuriFeedbackSettings is the only choice.
        [PropertyGroupTitle("Feedback Settings"),
        AppendSelection(
            typeof(MuriFeedbackSettings)
        )]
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
        [DisplayInputField("SubmitButtonText")]
        public string SubmitButtonText { get; set; }

        [DisplayInputField("EnableSkip")]
        public bool EnableSkip { get; set; }
        [DisplayInputField("SkipButtonKey")]
        public string SkipButtonKey { get; set; }
        
        
        // Two response option types are offered: the shared default and the Chegss custom one.
        [PropertyGroupTitle("Response Options"),
         AppendSelection(
             typeof(SimpleStimulusResponseDefaultResponseOptions),
             typeof(ChegssCustomResponseOptions)
         )]
        public ISimpleStimulusResponseResponseOptions ResponseOption { get; set; }

        // Two stimulus option types are offered, mirroring the response options above.
        [PropertyGroupTitle("Stimulus Options"),
         AppendSelection(
             typeof(SimpleStimulusResponseDefaultStimOptions),
             typeof(ChegssCustomStimOptions)
         )]
        public ISimpleStimulusResponseStimulusOptions StimulusOption { get; set; }
        
        // Builds the option list for the Datasets dropdown from the keys of the dataset source
        // collection asset. It is static, so it needs no stage instance.
        public static List<string> GetDatasetList()
        {
            // Resources.Load returns null when no asset of this name and type is found in a
            // Resources folder. In that case the foreach below throws a NullReferenceException.
            ChegssDatasetSourceCollectionAsset datasetSourceCollection = Resources.Load<ChegssDatasetSourceCollectionAsset>("ChegssDatasetSourceCollectionAsset");
            List<string> datasetNames = new List<string>();
            // An empty entry comes first, so the list holds at least one item even when the
            // collection has no sources.
            datasetNames.Add("");
            // Keys are appended in the collection's enumeration order. The
            // ChegssDatasetSourceAsset values are not used here.
            foreach (KeyValuePair<string, ChegssDatasetSourceAsset> source in datasetSourceCollection.datasetSourceAssets )
            {
                datasetNames.Add(source.Key);
            }
            return datasetNames;
        }
        
        // Adds ModuleType.Chegss to the caller's collection without clearing it or checking for an
        // existing entry.
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.Chegss);
        }
        
    }
}
