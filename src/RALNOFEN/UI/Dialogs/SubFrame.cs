namespace RALNOFEN.UI.Dialogs
{
    /// <summary>
    /// A frame of the main menu (the user list, the modules list) that the menu shows in its
    /// place: it is told when it comes to the front and when it leaves it.
    /// </summary>
    public abstract class SubFrame : UnityEngine.MonoBehaviour
    {
        public abstract void FocusAcquired();

        public abstract void FocusLost();
    }
}
