/*
 * Feedback data for one trial: whether it was correct or timed out, and the timing config to use.
 */
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterFeedbackProperties : ITaskTrialFeedbackProperties {
    public bool isCorrect;
    public bool isTimeout;

    public MuriStarterTimingConfig timingConfig;
}
}
