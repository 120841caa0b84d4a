/*
 * Tallies each trial result into running counts of trials, correct answers, wrong answers and
 * timeouts. AddResults creates the output object on first use and then hands the result to
 * DoAddResults, which updates the four counters. Output returns that same object for the summary
 * logger to read, and it stays null until the first AddResults call.
 */
namespace NewMuriStarter {
public class MuriStarterAccumulator : EFMat.EFMatAccumulator {
    private MuriStarterTaskConfig _taskConfig;
    private MuriStarterAccumulatorOutput _output => AccumulatorOutput as MuriStarterAccumulatorOutput;

    public override void AddResults(
            TaskPattern.ITaskTrialResult taskTrialResult,
            TaskPattern.ITaskTrialOutput trialOutput) {
        if (AccumulatorOutput == null) {
            AccumulatorOutput = CreateOutputObject();
        }

        DoAddResults(taskTrialResult, trialOutput);
    }

    protected override void DoAddResults(
            TaskPattern.ITaskTrialResult taskTrialResult,
            TaskPattern.ITaskTrialOutput trialOutput) {
        // The result must be a MuriStarterTaskTrialResult. Any other type makes this as-cast yield
        // null, and the field reads below then throw.
        MuriStarterTaskTrialResult trial = taskTrialResult as MuriStarterTaskTrialResult;

        _output.totalTrials++;

        // A timed-out trial counts only as no response, whatever isCorrect holds. Example:
        // correct, then timed out, then wrong gives 3 trials, 1 correct, 1 incorrect and 1 no
        // response. The three counters therefore always sum to totalTrials.
        _output.totalCorrect = trial.timedOut
            ? _output.totalCorrect
            : trial.isCorrect
                ? _output.totalCorrect + 1
                : _output.totalCorrect;

        _output.totalIncorrect = trial.timedOut
            ? _output.totalIncorrect
            : !trial.isCorrect
                ? _output.totalIncorrect + 1
                : _output.totalIncorrect;

        _output.totalNoResponse = trial.timedOut
            ? _output.totalNoResponse + 1
            : _output.totalNoResponse;
    }

    protected override EFMat.EFMatAccumulatorOutput CreateOutputObject() {
        return new MuriStarterAccumulatorOutput();
    }

    public override TaskPattern.ITaskAccumulatorOutput Output() {
        return _output;
    }

    public void SetTaskConfig(MuriStarterTaskConfig taskConfig) {
        _taskConfig = taskConfig;
    }
}
}
