/*
 * Declares the editor settings for a New DMCC AX-CPT stage. The class attributes list each field
 * with its label and default, and each property carries a DisplayInputField key that names the
 * attribute entry it is edited through. The stage type text is fixed, while the display text and
 * the name both follow StageLabel. GetFont and GetFontStyle supply the choice lists that the two
 * EnumDropdownDisplay entries name by string, so those method names must stay as written. Trial
 * lists, keyboard inputs and the ITI color are kept as raw strings, and nothing in this class
 * parses them.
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
    // The first argument of each display attribute is the key that a property's DisplayInputField
    // repeats. The pairing goes by that string, not by position: FeedbackDuration is listed before
    // ITIDuration here but after it among the properties. A key must be renamed on both sides to
    // keep the two paired.
    [PropertyChoiceTitle("New DMCC AX-CPT Task", "NewDmccAxCptTask", ChoiceRenderingModifier.CHOICENORENDER)]
    [PropertyChoiceInfo("New DMCC AX-CPT Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New DMCC AX-CPT Task")]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnableTutorial2", "EnableTutorial 2", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnablePractice2", "EnablePractice 2", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("EnableRemedial2", "EnableRemedial 2", true)]
    
    
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [DoubleFieldDisplay("CueDuration", "Cue Duration", 2f, timeTags: "s")]
    [DoubleFieldDisplay("DelayDuration", "Delay Duration", 2f, timeTags: "s")]

    [DoubleFieldDisplay("BorderDuration", "Border Duration", 0f, timeTags: "s")]
    [DoubleFieldDisplay("ProbeDuration", "Probe Duration", 2f, timeTags: "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 0.5f, timeTags: "s")]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 1.3f, timeTags: "s")]
    [DoubleFieldDisplay("Response1TimeoutTime", "Response1 Timeout Time", 1f, timeTags: "s")]
    [DoubleFieldDisplay("Response2TimeoutTime", "Response2 Timeout Time", 1f, timeTags: "s")]
    [BoolDisplay("FixedStimDuration", "Fixed Stim Duration", false)]

    // UI Stuff
    
    [StringFieldDisplay("LeftButtonText", "Left Button Text", "Other")]
    [StringFieldDisplay("RightButtonText", "Right Button Text", "AX")]
    
    
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1f, 0f, 1f)]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25f, 0f, 1f)]
    [IntFieldDisplay("FontSize", "Font Size", 250, int.MinValue, int.MaxValue)]
    [EnumDropdownDisplay("FontName", "Font Name", 0, "GetFont")]
    [EnumDropdownDisplay("FontStyle", "Font Style", 0, "GetFontStyle")]
    [StringFieldDisplay("ITIColor", "ITI Color", "#000000")]

    // Keyboard Inputs and Text

    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [StringFieldDisplay("KeyboardInputs", "Keyboard Inputs", "")]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]

    // Trial Arrays

    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "3, 12")]
    [StringFieldDisplay("PracticeTrials2", "Practice Trials 2", "16, 20")]

    public partial class NewDmccAxCptTaskStageInfo : GeneralBatteryStageInfo
    {
        
        // Constant text equal to the first PropertyChoiceTitle argument, unlike the two members
        // below, which change whenever StageLabel changes.
        public override string DisplayStageTypeText { get => "New DMCC AX-CPT Task"; }
        public override string DisplayText { get => StageLabel; }
        public override string DisplayName { get => StageLabel; }

        // Defaults to "default"; TrialJsonFile below defaults to an empty string.
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }

        [DisplayInputField("TrialJsonFile")]
        public string TrialJsonFile { get; set; }

        // TaskOnly defaults to false, and the seven Enable switches that follow all default to
        // true.
        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

        [DisplayInputField("EnableAssessment")]
        public bool EnableAssessment { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }

        [DisplayInputField("EnableTutorial2")]
        public bool EnableTutorial2 { get; set; }

        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }

        [DisplayInputField("EnablePractice2")]
        public bool EnablePractice2 { get; set; }

        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        [DisplayInputField("EnableRemedial2")]
        public bool EnableRemedial2 { get; set; }

        [DisplayInputField("TutorialMode")]
        public bool TutorialMode { get; set; }

        // Timing values are doubles in seconds, per the "s" time tag. The attribute defaults are
        // cue 2, delay 2, border 0, probe 2, feedback 0.5 and ITI 1.3.
        [DisplayInputField("CueDuration")]
        public double CueDuration { get; set; }

        [DisplayInputField("DelayDuration")]
        public double DelayDuration { get; set; }

        // Defaults to 0 s, the only zero timing default in this stage.
        [DisplayInputField("BorderDuration")]
        public double BorderDuration { get; set; }

        [DisplayInputField("ProbeDuration")]
        public double ProbeDuration { get; set; }

        // Both response timeouts default to 1 s, half the 2 s ProbeDuration default.
        [DisplayInputField("Response1TimeoutTime")]
        public double Response1TimeoutTime { get; set; }

        [DisplayInputField("Response2TimeoutTime")]
        public double Response2TimeoutTime { get; set; }
       
        [DisplayInputField("ITIDuration")]
        public double ITIDuration { get; set; }

        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }

        // Defaults to false.
        [DisplayInputField("FixedStimDuration")]
        public bool FixedStimDuration { get; set; }

        // Feedback Stuff

        [PropertyGroupTitle("Feedback Settings", "")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        // UI Stuff
        [DisplayInputField("LeftButtonText")]
        public string LeftButtonText { get; set; }

        // The defaults put "Other" on the left button and "AX" on the right.
        [DisplayInputField("RightButtonText")]
        public string RightButtonText { get; set; }
        

        // Defaults are 1 for enabled and 0.25 for disabled buttons, so a disabled button shows at
        // a quarter of full opacity. The attribute passes 0 and 1 after the default, the same
        // layout FontSize uses with int.MinValue and int.MaxValue.
        [DisplayInputField("EnabledResponseButtonOpacity")]
        public double EnabledResponseButtonOpacity { get; set; }

        [DisplayInputField("DisabledResponseButtonOpacity")]
        public double DisabledResponseButtonOpacity { get; set; }

        [DisplayInputField("FontSize")]
        public int FontSize { get; set; }

        // Held as the AX-CPT task config's font enum. The dropdown is filled from GetFont by name,
        // and default 0 is the OpenSans entry.
        [DisplayInputField("FontName")]
        public NewDmccAxCpt.DmccAxCptTaskConfig.DmccAxCPTFonts FontName { get; set; }

        [DisplayInputField("FontStyle")]
        public FontStyles FontStyle { get; set; }

        // Builds a new list on each call. The numbers 0 and 1 are the values FontName receives, so
        // they must line up with the members of DmccAxCPTFonts.
        public static List<ValueNamePair> GetFont()
        {
            return new List<ValueNamePair>()
            {
                new ValueNamePair(0, "OpenSans"),
                new ValueNamePair(1, "Verdana"),
            };
        }

        // The numbers follow TextMeshPro's FontStyles values, where 0 is Normal, 1 is Bold and 2
        // is Italic, so the chosen number can be stored straight into FontStyle.
        public static List<ValueNamePair> GetFontStyle()
        {
            return new List<ValueNamePair>()
            {
                new ValueNamePair(0, "None"),
                new ValueNamePair(1, "Bold"),
                new ValueNamePair(2, "Italicized"),
            };
        }

        // Kept as a hex color string with default "#000000"; nothing here checks its format.
        [DisplayInputField("ITIColor")]
        public string ITIColor { get; set; }

        
        // Keyboard Inputs and Text
        
        [DisplayInputField("UsingKeyboardInputs")]
        public bool UsingKeyboardInputs { get; set; }

        // Defaults to an empty string, paired with UsingKeyboardInputs defaulting to false.
        [DisplayInputField("KeyboardInputs")]
        public string KeyboardInputs { get; set; }

        [DisplayInputField("UsingKeyboardTextLabels")]
        public bool UsingKeyboardTextLabels { get; set; }
        

        // Trial Arrays
        
        [DisplayInputField("Trials")]
        public string Trials { get; set; }

        // Defaults to the text "3, 12", stored as written; the main Trials field defaults to
        // empty.
        [DisplayInputField("PracticeTrials")]
        public string PracticeTrials { get; set; }

        // Defaults to the text "16, 20", again kept as a plain string.
        [DisplayInputField("PracticeTrials2")]
        public string PracticeTrials2 { get; set; }
    }
}
