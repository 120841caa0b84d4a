/*
 * Defines the choosable popup triggers for a stage: none, a list of trial numbers, a fraction of
 * the trials, or an elapsed time. The three triggered variants share the same display-text and
 * continue-label defaults, and each binds its one trigger property to its field through a
 * DisplayInputField with the matching key.
 */
using RALNOFEN.Parameters;
using PopupScreen;

namespace Stimuli
{
    /// <summary>
    /// Implements IPopupScreen directly rather than deriving from PopupScreenBase, and declares no
    /// fields of its own.
    /// </summary>
    [PropertyChoiceTitle("None", "", ChoiceRenderingModifier.None)]
    public class PopupScreenDefault : CommonPropertyGroup, IPopupScreen
    {
    }

    [PropertyChoiceTitle("Trial Number", "", ChoiceRenderingModifier.None)]
    [StringFieldDisplay("TrialNumber", "Trials", "1, 2, 3")]
    [StringFieldDisplay("DisplayText", "Display Text", "You are halfway done with the task!")]
    [StringFieldDisplay("ContinueButtonText", "Continue Button Label", "Continue")]
    public class PopupScreenTrialNumber : PopupScreenBase
    {
        /// <summary>
        /// Held as text, defaulting to "1, 2, 3", so that several trial numbers fit in one field.
        /// </summary>
        [DisplayInputField("TrialNumber")]
        public string TrialNumber { get; set; }
    }

    [PropertyChoiceTitle("Trial Count", "", ChoiceRenderingModifier.None)]
    [DoubleFieldDisplay("TrialCount", "Trial Count", 0.5, 0, 1, "/ 1")]
    [StringFieldDisplay("DisplayText", "Display Text", "You are halfway done with the task!")]
    [StringFieldDisplay("ContinueButtonText", "Continue Button Label", "Continue")]
    public class PopupScreenTrialCount : PopupScreenBase
    {
        /// <summary>
        /// A fraction from 0 to 1, shown with a "/ 1" suffix; the default of 0.5 matches the
        /// halfway display text.
        /// </summary>
        [DisplayInputField("TrialCount")]
        public double TrialCount { get; set; }
    }

    [PropertyChoiceTitle("Time", "", ChoiceRenderingModifier.None)]
    [DoubleFieldDisplay("Time", "Display at Time", 300.5, 0, double.MaxValue, "s")]
    [StringFieldDisplay("DisplayText", "Display Text", "You are halfway done with the task!")]
    [StringFieldDisplay("ContinueButtonText", "Continue Button Label", "Continue")]
    public class PopupScreenTime : PopupScreenBase
    {
        /// <summary>
        /// In seconds, from 0 upward, with a default of 300.5.
        /// </summary>
        [DisplayInputField("Time")]
        public double Time { get; set; }
    }
}
