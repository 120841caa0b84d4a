namespace EFMat
{
    /// <summary>
    /// What a QuitPanelView tells its owner: the quit button was pressed.
    /// </summary>
    public interface IQuitPanelViewDelegate
    {
        void UserClickedQuit();
    }
}
