/*
 * Defines the editable settings of a squared Stroop stage in a battery and implements
 * ISquaredStageInfo. Class-level display attributes set each setting's label, default and limits,
 * and properties attach to them by the key in DisplayInputField. The enum settings for slot
 * positions and font take their dropdown entries from GetPosition and GetFontType, which turn enum
 * values into int-and-label pairs. Trial content is given as strings or a JSON file name, and item
 * order and time limits come from selectable selector and constraint types.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using UnityEngine;
using Algorithm.ItemSelector;
using Algorithm.AlgorithmTimeConstraints;
using NewMuri;

namespace Stimuli
{
    [PropertyChoiceTitle("New Squared Stroop Task", "NewVelveTorTask"), PropertyChoiceInfo("New Squared Stroop Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New Squared Stroop Task")]
    [BoolDisplay("UseCompressed", "Use Compressed", false)]
    [EnumDropdownDisplay("Response1Position", "Response 1 Position", (int) SquaredCompressedConfig.Position.Top, "GetPosition")]
    [EnumDropdownDisplay("StimulusPosition", "Stimulus Position", (int) SquaredCompressedConfig.Position.Middle, "GetPosition")]
    [EnumDropdownDisplay("Response2Position", "Response 2 Position", (int) SquaredCompressedConfig.Position.Bottom, "GetPosition")]
    [DoubleFieldDisplay("StimulusVerticalOffset", "Stimulus Vertical Offset", 0.0, double.MinValue, double.MaxValue, "")]
    [DoubleFieldDisplay("Scale", "Scale", 1.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("ItemSpacing", "ItemSpacing", 50.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("RowSpacing", "RowSpacing", 50.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("RowSpacing2", "RowSpacing2", 50.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("boxHeight","boxHeight",200, 10.0, double.MaxValue, "")]
	[DoubleFieldDisplay("boxMargin","boxMargin",80, 0.0, double.MaxValue, "")]
    [EnumDropdownDisplay("Font", "Font", (int) SquaredCompressedConfig.FontType.Proportional, "GetFontType")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 0.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTimeoutTime", "Response Timeout Time", 5.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 0.8f, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1.0, 0.0, 1.0, "")]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0.0, 1.0, "")]
    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [StringFieldDisplay("KeyboardInputs", "Keyboard Inputs", "")]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]
    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "")]
    [BoolDisplay("UseTrialCount", "Use Trial Count", false)]
    [IntFieldDisplay("TrialCount", display: "Trial Count")]
    [IntFieldDisplay("PracticeErrorsForRemedial", display: "Practice Errors For Remedial", defaultValue: 1)]
    public class NewVelveTorTaskStageInfo : GeneralBatteryStageInfo, ISquaredStageInfo
    {
        // Fixed type text, while DisplayText and DisplayName both mirror StageLabel.
        public override string DisplayStageTypeText => "New Squared Stroop Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
        // DatasetId defaults to the string default. TrialJsonFile is a separate string property.
        [DisplayInputField("DatasetId")] public string DatasetId { get; set; }
        [DisplayInputField("TrialJsonFile")] public string TrialJsonFile { get; set; }
        [DisplayInputField("TaskOnly")] public bool TaskOnly { get; set; }
        [DisplayInputField("EnableAssessment")] public bool EnableAssessment { get; set; }
        [DisplayInputField("EnableTutorial")] public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")] public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")] public bool EnableRemedial { get; set; }
        [DisplayInputField("TutorialMode")] public bool TutorialMode { get; set; }
        // These three durations are in seconds with a floor of 0.
        [DisplayInputField("ITIDuration")] public double ITIDuration { get; set; }
        [DisplayInputField("ResponseTimeoutTime")] public double ResponseTimeoutTime { get; set; }
        [DisplayInputField("FeedbackDuration")] public double FeedbackDuration { get; set; }
        [PropertyGroupTitle("Feedback Settings")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }
        [DisplayInputField("EnabledResponseButtonOpacity")] public double EnabledResponseButtonOpacity { get; set; }
        [DisplayInputField("DisabledResponseButtonOpacity")] public double DisabledResponseButtonOpacity { get; set; }
        [DisplayInputField("UsingKeyboardInputs")] public bool UsingKeyboardInputs { get; set; }
        // The key list is held as one string next to the UsingKeyboardInputs flag; nothing here
        // parses it.
        [DisplayInputField("KeyboardInputs")] public string KeyboardInputs { get; set; }
        [DisplayInputField("UsingKeyboardTextLabels")] public bool UsingKeyboardTextLabels { get; set; }
        // Trials and PracticeTrials are stored as raw strings with no parsing in this class.
        [DisplayInputField("Trials")] public string Trials { get; set; }
        [DisplayInputField("PracticeTrials")] public string PracticeTrials { get; set; }
        // UseTrialCount and TrialCount are separate properties, so TrialCount keeps its value
        // whichever way the flag is set.
        [DisplayInputField("UseTrialCount")] public bool UseTrialCount { get; set; }
        [DisplayInputField("TrialCount")] public int TrialCount { get; set; }
        [DisplayInputField("PracticeErrorsForRemedial")] public int PracticeErrorsForRemedial { get; set; }
        // Here Algorithm is an item selector, whereas in the match-to-sample stage the property
        // with this name holds a difficulty algorithm. This list also starts with
        // RandomWithoutReplacementItemSelector.
        [AppendSelection(typeof(RandomWithoutReplacementItemSelector), typeof(RandomWithReplacementItemSelector), typeof(InOrderItemSelector), typeof(ReverseOrderItemSelector), typeof(PingPongItemSelector))]
        public IItemSelector Algorithm { get; set; }
        // The choice is between no time constraint and a maximum-time constraint. The interface
        // name IAlgorithimTimeConstraints is used as spelled.
        [AppendSelection(typeof(AlgorithmNoTimeConstraint), typeof(AlgorithmMaxTimeConstraint))]
        public IAlgorithimTimeConstraints TimeConstraint { get; set; }

        // The layout settings from here on are keyed by the same strings as the class-level
        // attributes, including the lowercase boxHeight and boxMargin.
        [DisplayInputField("UseCompressed")]
		public bool UseCompressed { get; set; }
		[DisplayInputField("Response1Position")]
		public SquaredCompressedConfig.Position Response1Position { get; set; }
		[DisplayInputField("Response2Position")]
		public SquaredCompressedConfig.Position Response2Position { get; set; }
		[DisplayInputField("StimulusPosition")]
		public SquaredCompressedConfig.Position StimulusPosition { get; set; }
		// Vertical shift of the stimulus, the only layout value allowed below zero.
		[DisplayInputField("StimulusVerticalOffset")]
		public double StimulusVerticalOffset { get; set; }
		[DisplayInputField("Scale")]
		public double Scale { get; set; }
		[DisplayInputField("ItemSpacing")]
		public double ItemSpacing { get; set; }
		[DisplayInputField("RowSpacing")]
		public double RowSpacing { get; set; }
		[DisplayInputField("RowSpacing2")]
		public double RowSpacing2 { get; set; }
		[DisplayInputField("boxHeight")]
		public double boxHeight { get; set; }
		[DisplayInputField("boxMargin")]
		public double boxMargin { get; set; }
		// Stored as the enum, while its dropdown default and options are expressed as ints.
		[DisplayInputField("Font")]
		public SquaredCompressedConfig.FontType Font { get; set; }

		// Returns the two font choices as int-and-label pairs for the Font dropdown.
		public static List<ValueNamePair> GetFontType()
		{
			// A new list is built on each call, so a caller that changes it affects no other
			// caller.
			return new List<ValueNamePair>
			{
			    new ValueNamePair((int) SquaredCompressedConfig.FontType.Proportional, "Proportional"),
				new ValueNamePair((int) SquaredCompressedConfig.FontType.Monospaced, "Monospaced"),
			};
		}
		// Returns the three slot positions in the order Top, Middle, Bottom, each as its enum's
		// int value with a label, for all three position dropdowns.
		public static List<ValueNamePair> GetPosition()
		{
			return new List<ValueNamePair>
			{
			    new ValueNamePair((int) SquaredCompressedConfig.Position.Top, "Top"),
			    new ValueNamePair((int) SquaredCompressedConfig.Position.Middle, "Middle"),
			    new ValueNamePair((int) SquaredCompressedConfig.Position.Bottom, "Bottom"),
			};
		}
    }
}
