namespace VoiceTask
{
    /// <summary>
    /// The panel of a BKB or BUC stage. Its controller view elements are the voice task's (as the
    /// scene holds them); VoiceTaskBootstrapper builds and runs the task on them.
    /// </summary>
    public class VoiceTaskModePanel : TaskModePanel
    {
    }
}
