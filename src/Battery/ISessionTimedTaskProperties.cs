using RALNOFEN.Parameters;

namespace CoreSessionTimer
{
    /// <summary>
    /// How a task follows a session timer: which timer (Key), whether it may repeat and how often,
    /// and what it reports back when it ends.
    /// </summary>
    public interface ISessionTimedTaskProperties : IPropertyGroup
    {
        bool UseSession { get; }
        string Key { get; }
        int MaxRepeatCount { get; }
        double MinTimeForRepeat { get; }
        bool InterruptTaskOnSessionEnd { get; }
        bool PauseTimerOutsideTask { get; }
        bool ShouldRepeat { get; set; }
        bool ShouldContinueSession { get; set; }
    }
}
