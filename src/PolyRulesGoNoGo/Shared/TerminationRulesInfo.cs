namespace PolyRulesGoNoGo.Shared
{
    /// <summary>
    /// What the termination rules and the info HUD read about a running session: its start time
    /// (epoch ms, -1 before the first trial) and the counters up to the last finished trial.
    /// </summary>
    public interface ITerminationRulesInfoSource
    {
        double StartTime { get; }
        int ErrorCount { get; }
        int AccuracyCorrectCount { get; }
        int TrialCount { get; }
    }

    /// <summary>
    /// A plain, settable ITerminationRulesInfoSource that a task keeps up to date.
    /// </summary>
    public class TerminationRulesInfo : ITerminationRulesInfoSource
    {
        public double StartTime { get; set; }
        public int ErrorCount { get; set; }
        public int AccuracyCorrectCount { get; set; }
        public int TrialCount { get; set; }
    }
}
