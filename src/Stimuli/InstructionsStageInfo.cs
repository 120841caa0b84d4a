using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// A stage info that shows a given instructions window with a given header and message
    ///
    /// Contains Parameters:
    /// HeaderText - string | Input field
    ///     -   The Header to be displayed on the input window
    /// InstructionsText - string | input field 
    ///     -   The body to be displayed on the input window
    /// </summary>
    [PropertyChoiceTitle("Instructions", "Instruction")]
    [PropertyChoiceInfo("Display Instructions to the user.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Instructions")]
    [StringFieldDisplay("Header", "Header", "Instructions")]
    [MultiLineStringFieldDisplay("InstructionsText", "Body", "")]
    public class InstructionsStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("Header")]
        public string HeaderText { get; set; }

        [DisplayInputField("InstructionsText")]
        public string InstructionsText { get; set; }

        public override string DisplayStageTypeText
        {
            get
            {
                return "Instructions";
            }
        }

        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// A property group for the skip check of the instructions. Determines whether a skip button should be displayed.
        /// </summary>
        [AppendSelection(typeof(DontSkipType),typeof(AllowSkipType))]
        public ISkipButtonType SkipCheckType { get; set; }

        public InstructionsStageInfo()
        {

        }
        public InstructionsStageInfo(string header, string text)
        {
            this.HeaderText = header;
            this.InstructionsText = text;
            this.BuildPartialPropertyGroup();
        }
    }

    /// <summary>
    /// Interface for the display group so that the skip button skip check is generic, can be used to datamine when the user presses skip.
    /// </summary>
    [PropertyGroupTitle("Show Skip Button", "SkipButtonType")]
    [PropertyGroupInfo("Can this task be skipped, if so displays a skip button in the instructions")]
    public interface ISkipButtonType : IPropertyGroup
    {
        bool ShowSkipButton { get; }

        /// <summary>
        /// This is a default interface method that does nothing. Implementations that do not
        /// override it, such as DontSkipType, record nothing when skip is pressed.
        /// </summary>
        public void SetSkipPressed(bool pressed) { }
    }

    /// <summary>
    /// A skip type that never shows a skip button
    /// 
    /// Contains no additional parameters
    /// </summary>
    [PropertyChoiceTitle("Cant Skip", "NoAnswerCheck")]
    public class DontSkipType : CommonPropertyGroup, ISkipButtonType
    {
        /// <summary>
        /// Always false, so this type never shows a skip button.
        /// </summary>
        public bool ShowSkipButton
        {
            get { return false; }
        }
    }
}
