using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// The trial's sequence times out an unanswered trial (see MuriStarterTrialSequenceController), so
/// the responder itself never does.
/// </summary>
public class MuriStarterResponder : GeneralTaskResponder {
    private MuriStarterResponderConfig _config => Config as MuriStarterResponderConfig;

    protected override bool CanTimeout() {
        return false;
    }

    protected override float TimeoutDurationInSeconds() {
        if (_config == null || _config.timingConfig == null) {
            return base.TimeoutDurationInSeconds();
        }
        return _config.timingConfig.responseTimeOutTime;
    }

    protected override void DoFinishBegin() {
        base.DoFinishBegin();
        (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
    }
}
}
