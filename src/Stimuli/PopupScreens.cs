using RALNOFEN.Parameters;

namespace PopupScreen
{
    /// <summary>
    /// When a task stops for a message screen midway (after given trials, a share of the trials,
    /// or a time), and what the screen says.
    /// </summary>
    public interface IPopupScreen : IPropertyGroup
    {
    }

    /// <summary>
    /// A message screen with its text and its continue button's label.
    /// </summary>
    public abstract class PopupScreenBase : CommonPropertyGroup, IPopupScreen
    {
        [DisplayInputField("DisplayText")]
        public string DisplayText { get; set; }

        [DisplayInputField("ContinueButtonText")]
        public string ContinueButtonText { get; set; }
    }
}
