/*
 * Declares the editor settings for a New DMCC Sternberg stage: timing for two list phases, delay,
 * probe, ITI and an overall trial timeout, plus button opacity, keyboard options and trial
 * strings. Each property is bound to a class-level display attribute by its DisplayInputField key.
 * Compared with the other DMCC stage settings, it has one group of tutorial, practice and remedial
 * switches and no font, feedback or assessment fields.
 */
using System.Collections.Generic;
using RALNOFEN.General;
using RALNOFEN.Parameters;
using RALNOFEN.Stage;
using RALNOFEN.Player;
using RALNOFEN.Stimuli;
using RALNOFEN.UI;
using RALNOFEN.Utility;
using TMPro;
using NewMuri;
using MuriETA = NewMuri.Tasks.NewMetaAudit;
using NewDMCC = NewMuri.Tasks.NewDMCC;
using NewDmccSternb = NewMuri.Tasks.NewDmccSternberg;
using NewDmccMultiTask = NewMuri.Tasks.NewDmccMultiTask;
using NewDmccCuedTaskSwitch = NewMuri.Tasks.NewDmccCuedTaskSwitching;
using System.Runtime.CompilerServices;

using TMPro;

using NewMuri.Utils.Grader;


namespace Stimuli
{
    // The attribute keys must match the DisplayInputField strings on the properties. There are
    // three Enable switches, each defaulting to true, and no assessment switch.
    [PropertyChoiceTitle("New DMCC Sternberg Task", "NewDmccSternbergTask", ChoiceRenderingModifier.CHOICENORENDER)]
    [PropertyChoiceInfo("New DMCC Sternberg Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New DMCC Sternberg Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTutorial", "Enable Tutorial", true)]
    [BoolDisplay("EnablePractice", "Enable Practice", true)]
    [BoolDisplay("EnableRemedial", "Enable Remedial", true)]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [DoubleFieldDisplay("List1Duration", "List 1 Duration", 2.4f, timeTags: "s")]
    [DoubleFieldDisplay("List2Duration", "List 2 Duration", 2.4f, timeTags: "s")]
    [DoubleFieldDisplay("DelayDuration", "Delay Duration", 4f, timeTags: "s")]
    [DoubleFieldDisplay("ProbeDuration", "Probe Duration", 1.6f, timeTags: "s")]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 2f, timeTags: "s")]
    [DoubleFieldDisplay("TrialTimeoutTime", "Trial Timeout Time", 10, timeTags: "s")]
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1f, 0f, 1f)]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25f, 0f, 1f)]

    // Keyboard Inputs and Text

    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [StringFieldDisplay("KeyboardInputs", "Keyboard Inputs", "")]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]

    // Trial Arrays

    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "")]

    public partial class NewDmccSternbergTaskStageInfo : GeneralBatteryStageInfo
    {
        // Constant stage type text, while the two members below follow StageLabel.
        public override string DisplayStageTypeText { get => "New DMCC Sternberg Task"; }
        public override string DisplayText { get => StageLabel; }
        public override string DisplayName { get => StageLabel; }

        // Dataset Id

        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }
        // Defaults to empty, and DatasetId defaults to "default".
        [DisplayInputField("TrialJsonFile")]
        public string TrialJsonFile { get; set; }

        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

        // Defaults to true, like EnablePractice and EnableRemedial.
        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }

        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }

        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        // List 1 and List 2 both default to 2.4 s. The other defaults are delay 4, probe 1.6 and
        // ITI 2 seconds.
        [DisplayInputField("List1Duration")]
        public double List1Duration { get; set; }

        [DisplayInputField("List2Duration")]
        public double List2Duration { get; set; }

        [DisplayInputField("DelayDuration")]
        public double DelayDuration { get; set; }

        [DisplayInputField("ProbeDuration")]
        public double ProbeDuration { get; set; }

        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }

        // Defaults to 10 s, given in the attribute as the integer 10 rather than a float.
        [DisplayInputField("TrialTimeoutTime")]
        public double TrialTimeoutTime { get; set; }

        // UI Stuff

        [DisplayInputField("EnabledResponseButtonOpacity")]
        public double EnabledResponseButtonOpacity { get; set; }

        // Defaults to 0.25, against 1 for enabled buttons.
        [DisplayInputField("DisabledResponseButtonOpacity")]
        public double DisabledResponseButtonOpacity { get; set; }
        
        // Keyboard Inputs and Text
        
        [DisplayInputField("UsingKeyboardInputs")]
        public bool UsingKeyboardInputs { get; set; }

        // Defaults to an empty string, and UsingKeyboardInputs defaults to false.
        [DisplayInputField("KeyboardInputs")]
        public string KeyboardInputs { get; set; }

        [DisplayInputField("UsingKeyboardTextLabels")]
        public bool UsingKeyboardTextLabels { get; set; }

        // Trial Arrays

        [DisplayInputField("Trials")]
        public string Trials { get; set; }

        // Defaults to empty, unlike the other two stages, which give their practice trials
        // non-empty defaults.
        [DisplayInputField("PracticeTrials")]
        public string PracticeTrials { get; set; }
    }
}
