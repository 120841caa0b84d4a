using KBGeneralTask.DataSource;
namespace KnowledgeBuilder{
    /// <summary>
    /// Told when the done screen's button is tapped.
    /// </summary>
    public interface IKBDoneTaskViewDelegate
    {
        void DoneSelected();
    }

    /// <summary>
    /// Told when the trial feedback's button is tapped.
    /// </summary>
    public interface IKBTrialFeedbackViewDelegate
    {
        void DoneSelected();
    }
}
