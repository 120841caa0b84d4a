/*
 * Declares the editor settings for a New DMCC Cued Task Switching stage, with each property bound
 * by its DisplayInputField key to a class-level display attribute that gives its label and
 * default. Three numbered groups of tutorial, practice and remedial switches pair with three
 * practice trial strings. Responses use a single timeout rather than two. GetFont and GetFontStyle
 * feed the font dropdowns by name. Timing is in seconds, and trial lists and keyboard inputs stay
 * as unparsed strings.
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
    // Pairing uses the key strings, not position. DatasetId and TrialJsonFile are listed after
    // TutorialMode here but come first among the properties, so a rename must change both the
    // attribute key and the DisplayInputField key.
    [PropertyChoiceTitle("New DMCC Cued Task Switching Task", "NewDmccCuedTaskSwitchingTask", ChoiceRenderingModifier.CHOICENORENDER)]
    [PropertyChoiceInfo("New DMCC Cued Task Switching Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New DMCC Cued Task Switching Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("EnableTutorial2", "EnableTutorial 2", true)]
    [BoolDisplay("EnablePractice2", "EnablePractice 2", true)]
    [BoolDisplay("EnableRemedial2", "EnableRemedial 2", true)]
    [BoolDisplay("EnableTutorial3", "EnableTutorial 3", true)]
    [BoolDisplay("EnablePractice3", "EnablePractice 3", true)]
    [BoolDisplay("EnableRemedial3", "EnableRemedial 3", true)]

    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]

    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [DoubleFieldDisplay("CueDuration", "Cue Duration", 0.5f, timeTags: "s")] // 500
    [DoubleFieldDisplay("DelayDuration", "Delay Duration", 4f, timeTags: "s")] // 4000
    [DoubleFieldDisplay("ProbeDuration", "Probe Duration", 3.2f, timeTags: "s")] //3200
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 0.80f, timeTags: "s")] //800
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 1.2f, timeTags: "s")] //1200
    [DoubleFieldDisplay("ResponseTimeoutTime", "Response Timeout Time", 3.2f, timeTags: "s")] //3200
    [BoolDisplay("FixedStimDuration", "Fixed Stim Duration", false)]


    // UI Stuff
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1f, 0f, 1f)]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25f, 0f, 1f)]
    [IntFieldDisplay("FontSize", "Font Size", 250, int.MinValue, int.MaxValue)]
    [EnumDropdownDisplay("FontName", "Font Name", 0, "GetFont")]
    [EnumDropdownDisplay("FontStyle", "Font Style", 0, "GetFontStyle")]

    // Keyboard Inputs and Text

    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [StringFieldDisplay("KeyboardInputs", "Keyboard Inputs", "")]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]

    // Trial Arrays

    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "0, 4")]
    [StringFieldDisplay("PracticeTrials2", "Practice Trials 2", "10, 12")]
    [StringFieldDisplay("PracticeTrials3", "Practice Trials 3", "19, 22")]

    public partial class NewDmccCuedTaskSwitchingTaskStageInfo : GeneralBatteryStageInfo
    {
        // Fixed to match the PropertyChoiceTitle text, while DisplayText and DisplayName both
        // return the current StageLabel.
        public override string DisplayStageTypeText { get => "New DMCC Cued Task Switching Task"; }
        public override string DisplayText { get => StageLabel; }
        public override string DisplayName { get => StageLabel; }

        // Dataset Id

        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }
        // Defaults to empty, and DatasetId above defaults to "default".
        [DisplayInputField("TrialJsonFile")]
        public string TrialJsonFile { get; set; }

        // Defaults to false, while all nine Enable switches below default to true.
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

        [DisplayInputField("EnableTutorial2")]
        public bool EnableTutorial2 { get; set; }

        [DisplayInputField("EnablePractice2")]
        public bool EnablePractice2 { get; set; }

        [DisplayInputField("EnableRemedial2")]
        public bool EnableRemedial2 { get; set; }

        // The third group of switches corresponds to PracticeTrials3.
        [DisplayInputField("EnableTutorial3")]
        public bool EnableTutorial3 { get; set; }

        [DisplayInputField("EnablePractice3")]
        public bool EnablePractice3 { get; set; }

        [DisplayInputField("EnableRemedial3")]
        public bool EnableRemedial3 { get; set; }

        [DisplayInputField("TutorialMode")]
        public bool TutorialMode { get; set; }

        // Defaults in seconds are cue 0.5, delay 4, probe 3.2, feedback 0.8 and ITI 1.2.
        [DisplayInputField("CueDuration")]
        public double CueDuration { get; set; }

        [DisplayInputField("DelayDuration")]
        public double DelayDuration { get; set; }

        [DisplayInputField("ProbeDuration")]
        public double ProbeDuration { get; set; }

        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }

        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }
        
        // Defaults to 3.2 s, the same as the ProbeDuration default.
        [DisplayInputField("ResponseTimeoutTime")]
        public double ResponseTimeoutTime { get; set; }

        // Defaults to false.
        [DisplayInputField("FixedStimDuration")]
        public bool FixedStimDuration { get; set; }

        // Feedback Stuff

        [PropertyGroupTitle("Feedback Settings", "")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        // UI Stuff

        [DisplayInputField("EnabledResponseButtonOpacity")]
        public double EnabledResponseButtonOpacity { get; set; }

        // Enabled buttons default to opacity 1 and disabled ones to 0.25, and 0 and 1 are given
        // after each default.
        [DisplayInputField("DisabledResponseButtonOpacity")]
        public double DisabledResponseButtonOpacity { get; set; }

        [DisplayInputField("FontSize")]
        public int FontSize { get; set; }

        // Uses the cued task switching config's own font enum. The dropdown fills from GetFont,
        // and default 0 is OpenSans.
        [DisplayInputField("FontName")]
        public NewDmccCuedTaskSwitching.DmccCuedTaskSwitchingTaskConfig.DmccCuedTaskSwitchingFonts FontName { get; set; }

        [DisplayInputField("FontStyle")]
        public FontStyles FontStyle { get; set; }

        // Returns a fresh list on each call. Values 0 and 1 are what FontName stores, so they must
        // match DmccCuedTaskSwitchingFonts.
        public static List<ValueNamePair> GetFont()
        {
            return new List<ValueNamePair>()
            {
                new ValueNamePair(0, "OpenSans"),
                new ValueNamePair(1, "Verdana"),
            };
        }

        // The numbers match TextMeshPro's FontStyles, where 0 is Normal, 1 is Bold and 2 is
        // Italic.
        public static List<ValueNamePair> GetFontStyle()
        {
            return new List<ValueNamePair>()
            {
                new ValueNamePair(0, "None"),
                new ValueNamePair(1, "Bold"),
                new ValueNamePair(2, "Italicized"),
            };
        }
        

        // Keyboard Inputs and Text
        
        [DisplayInputField("UsingKeyboardInputs")]
        public bool UsingKeyboardInputs { get; set; }

        // Defaults to an empty string, with UsingKeyboardInputs defaulting to false.
        [DisplayInputField("KeyboardInputs")]
        public string KeyboardInputs { get; set; }

        [DisplayInputField("UsingKeyboardTextLabels")]
        public bool UsingKeyboardTextLabels { get; set; }

        // Trial Arrays

        [DisplayInputField("Trials")]
        public string Trials { get; set; }

        // Defaults to the text "0, 4", kept as written.
        [DisplayInputField("PracticeTrials")]
        public string PracticeTrials { get; set; }

        // Defaults to the text "10, 12".
        [DisplayInputField("PracticeTrials2")]
        public string PracticeTrials2 { get; set; }

        // Defaults to the text "19, 22" and goes with the third group of Enable switches.
        [DisplayInputField("PracticeTrials3")]
        public string PracticeTrials3 { get; set; }
    }
}
