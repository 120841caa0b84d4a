/*
 * Holds the editable settings of a stage titled New DMCC Stroop Task as auto-properties with no
 * logic. Each attribute on the class declares an editor field by key string, giving its label and
 * default. For the durations it also gives a floor of 0 and a unit of seconds. The
 * DisplayInputField on a property names the same key to receive the value. The class adds no
 * interface to GeneralBatteryStageInfo and has no layout, feedback or assessment fields. The
 * display overrides return a fixed type name or StageLabel.
 */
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
using Stimuli;


// For Tobii
using Tobii.Research;

namespace Stimuli
{
    #region Stage Info
    /// <summary>
    /// Every key string here appears on exactly one property's DisplayInputField, except
    /// StageLabel, which the display overrides read.
    /// </summary>
    [PropertyChoiceTitle(
        "New DMCC Stroop Task",
        "NewDmccStroopTask"
    )]
    [PropertyChoiceInfo("New DMCC Stroop Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New DMCC Stroop Task")]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("UseLinearLayout", "Use Linear Layout", false)]
    [BoolDisplay("ShowKeyLabels", "Show Key Labels", false)]
    [DoubleFieldDisplay("StimulusDuration", "Stimulus Duration", 0.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 0.25, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("BlankDuration", "Blank Duration", 0.0, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("TrialTimeoutTime", "Trial Timeout Time", 10.0, 0, double.MaxValue, "s")]
    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "")]
    [BoolDisplay("UseTrialCount", "Use Trial Count", false)]
    [IntFieldDisplay("TrialCount", "Trial Count")]
    public class NewDmccStroopTaskStageInfo : GeneralBatteryStageInfo
    {
        //--------------------------------- Settings Fields ------------------------------------//
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }
        [DisplayInputField("TrialJsonFile")]
        public string TrialJsonFile { get; set; }
        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }
        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        /// <summary>
        /// Both display switches default to false.
        /// </summary>
        [DisplayInputField("UseLinearLayout")]
        public bool UseLinearLayout { get; set; }
        [DisplayInputField("ShowKeyLabels")]
        public bool ShowKeyLabels { get; set; }

        /// <summary>
        /// Durations are in seconds. By default the stimulus is 0.5, the inter-trial interval 0.25,
        /// the blank 0.0 and the trial timeout 10.0, each with a minimum of 0 and no maximum.
        /// </summary>
        [DisplayInputField("StimulusDuration")]
        public double StimulusDuration { get; set; }
        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }
        [DisplayInputField("BlankDuration")]
        public double BlankDuration { get; set; }
        [DisplayInputField("TrialTimeoutTime")]
        public double TrialTimeoutTime { get; set; }
        /// <summary>
        /// Trials and PracticeTrials are stored as raw strings with empty defaults, and this class
        /// does not parse them.
        /// </summary>
        [DisplayInputField("Trials")]
        public string Trials { get; set; }
        [DisplayInputField("PracticeTrials")]
        public string PracticeTrials { get; set; }
        [DisplayInputField("UseTrialCount")]
        public bool UseTrialCount { get; set; }
        /// <summary>
        /// TrialCount's attribute gives no default or range. UseTrialCount is a separate flag that
        /// defaults to false.
        /// </summary>
        [DisplayInputField("TrialCount")]
        public int TrialCount { get; set; }

        /// <summary>
        /// Any of the five listed item selectors can fill this slot. It stays null until one is
        /// assigned.
        /// </summary>
        [AppendSelection(
            typeof(RandomWithoutReplacementItemSelector),
            typeof(RandomWithReplacementItemSelector),
            typeof(InOrderItemSelector),
            typeof(ReverseOrderItemSelector),
            typeof(PingPongItemSelector)
        )]
        public IItemSelector Algorithm { get; set; }
        /// <summary>
        /// The slot is restricted to the two listed time-constraint types.
        /// </summary>
        [AppendSelection(
            typeof(AlgorithmNoTimeConstraint),
            typeof(AlgorithmMaxTimeConstraint)
        )]
        public IAlgorithimTimeConstraints TimeConstraint { get; set; }
        //--------------------------------- END Settings Fields ------------------------------------//

        public override string DisplayStageTypeText
        {
            get
            {
                // This literal repeats the PropertyChoiceTitle text, but no code ties the two
                // together.
                return "New DMCC Stroop Task";
            }
        }

        public override string DisplayText
        {
            get
            {
                // StageLabel's attribute default is New DMCC Stroop Task, so a stage that keeps
                // the default shows that text.
                return StageLabel;
            }
        }

        public override string DisplayName
        {
            get
            {
                // Returns the same value as DisplayText.
                return StageLabel;
            }
        }
    }
    #endregion
}
