using RALNOFEN.UI.Panels;

namespace RALNOFEN.UI.Dialogs
{
    /// <summary>
    /// A part of a menu screen (the user list, the modules list) that gains and loses focus with
    /// the screen it sits in.
    /// </summary>
    public abstract class SubFrame : ModePanel
    {
    }
}
