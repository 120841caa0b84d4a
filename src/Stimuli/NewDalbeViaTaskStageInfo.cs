/*
 * Holds the editable settings of one stage, titled New Squared Flanker Task, as auto-properties
 * with no logic of their own. Each attribute on the class declares an editor field by key string.
 * It gives the field's label and default and, for numbers, a minimum, a maximum and a unit. The
 * property whose DisplayInputField carries the same key holds the entered value. The position and
 * font dropdowns get their choices from the static GetPosition and GetFontType methods, which the
 * attributes name by string. The three display overrides return either a fixed type name or the
 * configured StageLabel.
 */
using System.Collections.Generic;
using System.IO;
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.DataSets.TimeConstraint;
using Algorithm.ItemSelector;
using RALNOFEN.Attributes;
using RALNOFEN.IO;
using RALNOFEN.Localization;
using RALNOFEN.Localization.Internationalization;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting.Logging.ArrayPacking;
using RALNOFEN.Scripting.Menu;
using RALNOFEN.Scripting.MessageBroker;
using RALNOFEN.Scripting.Logging.Structs;
using RALNOFEN.Scripting.MessageBroker.Messages.ScriptCommands;
using RALNOFEN.Stage;
using RALNOFEN.UI;
using RALNOFEN.UI.Panels;
using NewMuri;
using UnityEngine;
using TMPro;
using RALNOFEN.Audio;
using RALNOFEN.Mono.Input;
using RALNOFEN.Mono.Util;
using RALNOFEN.Scripting.Ops;
using RALNOFEN.Human.FaceCapture.UI;
using System.IO.Compression;
using RALNOFEN.Scripting.Logging;
using RALNOFEN.Scripting.Party;
using RALNOFEN.Scripting.Stage;
using RALNOFEN.Localization.Units;
using RALNOFEN.Mono.Prefabs;
using RALNOFEN.Visualisation;

// For Tobii
using Tobii.Research;

namespace Stimuli
{
    #region Stage Info
    // PropertyChoiceTitle pairs the readable title with the key NewDalbeViaTask. Every other key
    // string below appears on exactly one property's DisplayInputField, except StageLabel, which
    // the display overrides read. boxHeight and boxMargin keep lower-case keys on both sides, so a
    // rename must change both strings. The position defaults 0, 1 and 2 are raw integers that are
    // compared with the (int) enum casts returned by GetPosition.
    [PropertyChoiceTitle(
        "New Squared Flanker Task",
        "NewDalbeViaTask"
    )]
    [PropertyChoiceInfo("New Squared Flanker Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New Squared Flanker Task")]
    [BoolDisplay("UseCompressed", "Use Compressed", false)]
    [EnumDropdownDisplay("Response1Position", "Response 1 Position", 0, "GetPosition")]
    [EnumDropdownDisplay("StimulusPosition", "Stimulus Position", 1, "GetPosition")]
    [EnumDropdownDisplay("Response2Position", "Response 2 Position", 2, "GetPosition")]
    [DoubleFieldDisplay("StimulusVerticalOffset", "Stimulus Vertical Offset", 0.0, -double.MaxValue, double.MaxValue, "")]
    [DoubleFieldDisplay("Scale", "Scale", 1.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("ItemSpacing", "ItemSpacing", 50.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("RowSpacing", "RowSpacing", 50.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("RowSpacing2", "RowSpacing2", 50.0, 0.0, double.MaxValue, "")]
    [DoubleFieldDisplay("boxHeight", "boxHeight", 200.0, 10.0, double.MaxValue, "")]
    [DoubleFieldDisplay("boxMargin", "boxMargin", 80.0, 0.0, double.MaxValue, "")]
    [EnumDropdownDisplay("Font", "Font", 0, "GetFontType")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 0.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTimeoutTime", "Response Timeout Time", 10.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 0.5, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1.0, 0.0, 1.0, "")]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0.0, 1.0, "")]
    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [StringFieldDisplay("KeyboardInputs", "Keyboard Inputs", "")]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]
    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "")]
    [BoolDisplay("UseTrialCount", "Use Trial Count", false)]
    [IntFieldDisplay("TrialCount", "Trial Count")]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", 1)]
    public class NewDalbeViaTaskStageInfo : GeneralBatteryStageInfo, ISquaredStageInfo
    {
        // Settings Fields --------------------------------------------------------------
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }
        // The matching StringFieldDisplay gives this path an empty default, and nothing in this
        // class checks it.
        [DisplayInputField("TrialJsonFile")]
        public string TrialJsonFile { get; set; }
        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }
        [DisplayInputField("EnableAssessment")]
        public bool EnableAssessment { get; set; }
        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }
        [DisplayInputField("TutorialMode")]
        public bool TutorialMode { get; set; }

        // These timings are in seconds, going by the "s" unit on their attributes. ITI defaults to
        // 0.0, the response timeout to 10.0 and feedback to 0.5, and each has a floor of 0 and no
        // maximum.
        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }
        [DisplayInputField("ResponseTimeoutTime")]
        public double ResponseTimeoutTime { get; set; }
        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }
        // This property has no DisplayInputField key. AppendSelection names MuriFeedbackSettings
        // as its only choice, and PropertyGroupTitle heads it as a group.
        [PropertyGroupTitle("Feedback Properties", "")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }
        // Both opacity attributes bound their values to 0.0 through 1.0, with defaults of 1.0 for
        // enabled buttons and 0.25 for disabled ones.
        [DisplayInputField("EnabledResponseButtonOpacity")]
        public double EnabledResponseButtonOpacity { get; set; }
        [DisplayInputField("DisabledResponseButtonOpacity")]
        public double DisabledResponseButtonOpacity { get; set; }
        // KeyboardInputs is a free-form string with an empty default, and this class stores it
        // without parsing.
        [DisplayInputField("UsingKeyboardInputs")]
        public bool UsingKeyboardInputs { get; set; }
        [DisplayInputField("KeyboardInputs")]
        public string KeyboardInputs { get; set; }
        [DisplayInputField("UsingKeyboardTextLabels")]
        public bool UsingKeyboardTextLabels { get; set; }
        // Trials and PracticeTrials are raw strings, empty by default, and this class does not
        // validate them.
        [DisplayInputField("Trials")]
        public string Trials { get; set; }
        [DisplayInputField("PracticeTrials")]
        public string PracticeTrials { get; set; }
        // UseTrialCount defaults to false. TrialCount's IntFieldDisplay supplies only a key and a
        // label, so it declares no default or range.
        [DisplayInputField("UseTrialCount")]
        public bool UseTrialCount { get; set; }
        [DisplayInputField("TrialCount")]
        public int TrialCount { get; set; }
        // The attribute defaults this to 1 and sets no bounds, so this class does not reject zero
        // or negative counts.
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }
        // AppendSelection lists the five item selector types offered here. The property holds null
        // until one is assigned.
        [AppendSelection(
            typeof(RandomWithoutReplacementItemSelector),
            typeof(RandomWithReplacementItemSelector),
            typeof(InOrderItemSelector),
            typeof(ReverseOrderItemSelector),
            typeof(PingPongItemSelector)
        )]
        public IItemSelector Algorithm { get; set; }
        // Only the two listed time-constraint types are offered for this slot.
        [AppendSelection(
            typeof(AlgorithmNoTimeConstraint),
            typeof(AlgorithmMaxTimeConstraint)
        )]
        public IAlgorithimTimeConstraints TimeConstraint { get; set; }
        // END Settings Fields ------------------------------------------------------------
        [DisplayInputField("UseCompressed")]
        public bool UseCompressed { get; set; }
        // Each position uses SquaredCompressedConfig.Position and takes its dropdown from
        // GetPosition. Nothing here stops two positions from holding the same value.
        [DisplayInputField("Response1Position")]
        public SquaredCompressedConfig.Position Response1Position { get; set; }
        [DisplayInputField("Response2Position")]
        public SquaredCompressedConfig.Position Response2Position { get; set; }
        [DisplayInputField("StimulusPosition")]
        public SquaredCompressedConfig.Position StimulusPosition { get; set; }
        // This is the only layout value whose minimum is -double.MaxValue, so negative offsets are
        // allowed. Its default is 0.0.
        [DisplayInputField("StimulusVerticalOffset")]
        public double StimulusVerticalOffset { get; set; }
        // Scale defaults to 1.0, while ItemSpacing, RowSpacing and RowSpacing2 default to 50.0.
        // All four are bounded below by 0 and have no upper limit.
        [DisplayInputField("Scale")]
        public double Scale { get; set; }
        [DisplayInputField("ItemSpacing")]
        public double ItemSpacing { get; set; }
        [DisplayInputField("RowSpacing")]
        public double RowSpacing { get; set; }
        [DisplayInputField("RowSpacing2")]
        public double RowSpacing2 { get; set; }
        // boxHeight has a minimum of 10 and a default of 200. boxMargin defaults to 80 with a
        // minimum of 0.
        [DisplayInputField("boxHeight")]
        public double boxHeight { get; set; }
        [DisplayInputField("boxMargin")]
        public double boxMargin { get; set; }
        [DisplayInputField("Font")]
        public SquaredCompressedConfig.FontType Font { get; set; }
        // Builds a new list on every call, pairing each FontType value cast to int with its
        // display name. The Font attribute names this method in its last argument, so renaming the
        // method means changing that string too.
        public static List<ValueNamePair> GetFontType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)SquaredCompressedConfig.FontType.PROPORTIONAL, "Proportional"),
                new ValueNamePair((int)SquaredCompressedConfig.FontType.MONOSPACE, "Monospaced")
            };
        }
        // Returns three freshly built pairs, Top, Middle and Bottom, in that order. The three
        // position attributes refer to this method by the string GetPosition.
        public static List<ValueNamePair> GetPosition()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)SquaredCompressedConfig.Position.TOP, "Top"),
                new ValueNamePair((int)SquaredCompressedConfig.Position.MIDDLE, "Middle"),
                new ValueNamePair((int)SquaredCompressedConfig.Position.BOTTOM, "Bottom")
            };
        }

        public override string DisplayStageTypeText
        {
            // This fixed type name does not change with the label the user enters.
            get
            {
                return "New Squared Flanker Task";
            }
        }

        public override string DisplayText
        {
            // Returns StageLabel, so the text follows the Stage Label field, whose default matches
            // the type name above.
            get
            {
                return StageLabel;
            }
        }

        public override string DisplayName
        {
            // Returns the same value as DisplayText.
            get
            {
                return StageLabel;
            }
        }
    }
    #endregion
}
