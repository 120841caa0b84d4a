using EFMat;
using EFMatCongruency;
using TaskPattern;
using static EFMatCongruency.EFMatCongruencyDatasetItem;

namespace EFMatCountermanding
{
    public class EFMatCountermandingTaskTrialResult : GeneralTaskTrialResult
    {
        public int trialIndex;
        public EFMatCongruencyDatasetItem item;
        /// <summary>The side tapped, or TIMEOUT.</summary>
        public Direction response;
        public Direction correctResponse;
        public double presentationTime;
        public double responseTime;
    }

    /// <summary>
    /// The alien game: a yellow (target) or blue (non-target) alien shows on one side; the answer
    /// is a tap on the left (0) or right (1) button, right when it is the alien's side for a yellow
    /// alien and the other side for a blue one. No tap within the response time is a timeout,
    /// never right.
    /// </summary>
    public class EFMatCountermandingTask : EFMatCongruencyTask
    {
        protected EFMatCountermandingItemConfigurator _configurator => ItemConfigurator as EFMatCountermandingItemConfigurator;

        protected override EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            return new EFMatCountermandingStimulusViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,
                cueTime = _taskConfig.cueTime,
                stimulusSet = _taskConfig.stimulusSet,
                item = _configurator.Trial()
            };
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var responderOutput = ResponderOutput(trialOutput) as GeneralTaskResponderOutput;
            bool timedOut = responderOutput.timedOut;
            Direction response = timedOut ? Direction.TIMEOUT : responderOutput.selectedInt == 0 ? Direction.Left : Direction.Right;
            Direction correct = _configurator.CorrectResponse();
            return new EFMatCountermandingTaskTrialResult
            {
                trialIndex = _configurator.trialIndex,
                item = _configurator.Trial(),
                response = response,
                correctResponse = correct,
                isCorrect = !timedOut && response == correct,
                timedOut = timedOut,
                presentationTime = EFMatNonITIPresentationTime,
                responseTime = timedOut ? -1 : responderOutput.responseTimeEpoch,
            };
        }

        protected override void SetupLoggers()
        {
            var trialLogger = (EFMatTrialLogger)TrialLogger;
            var summaryLogger = (EFMatSummaryLogger)TaskSummaryLogger;
            trialLogger.startTime = summaryLogger.startTime = OldEFMatPresentationTime;
            trialLogger.logName = summaryLogger.logName = "Countermanding";

            var loggingMeta = _taskConfig.LoggingMeta;
            if (loggingMeta != null)
            {
                trialLogger.serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
                trialLogger.serializedScriptContext = loggingMeta.serializedScriptingContext;
                summaryLogger.serializedScriptContext = loggingMeta.serializedScriptingContext;
            }
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
        }
    }

    /// <summary>
    /// A practice of one alien kind, with feedback: reaching practiceErrorsForRemedial misses
    /// (timeouts included) fails it, so its remedial block runs next.
    /// </summary>
    public class EFMatCountermandingPracticeSingleTask : EFMatCountermandingTask, IPracticeTask
    {
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as GeneralTaskTrialResult;
            if (!result.isCorrect)
            {
                practiceErrors++;
            }
            return result;
        }

        protected virtual int ErrorsForRemedial()
        {
            return _taskConfig.practiceErrorsForRemedial;
        }

        protected virtual bool FailedPractice()
        {
            return practiceErrors >= ErrorsForRemedial();
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput { completedOk = true, failedPractice = FailedPractice() };
        }
    }

    /// <summary>The mixed practice: its own error count for the remedial block.</summary>
    public class EFMatCountermandingPracticeMixedTask : EFMatCountermandingPracticeSingleTask
    {
        protected override int ErrorsForRemedial()
        {
            return _taskConfig.mixedPracticeErrorsForRemedial;
        }
    }

    /// <summary>A practice run again after a failed one; it never fails itself.</summary>
    public class EFMatCountermandingRemedialTask : EFMatCountermandingPracticeMixedTask, IRemedialTask
    {
        protected override bool FailedPractice()
        {
            return false;
        }
    }

    /// <summary>
    /// Waits for a tap on either button for the timing config's response time (seconds).
    /// </summary>
    public class EFMatCountermandingResponder : EFMatCongruencyResponder
    {
        private EFMatCongruencyTimingConfig _timing => (Config as GeneralTaskResponderConfig)?.timingConfig as EFMatCongruencyTimingConfig;

        protected override float TimeoutDurationInSeconds()
        {
            return _timing == null ? base.TimeoutDurationInSeconds() : _timing.responseTime;
        }
    }

    /// <summary>The responder's settings; its timingConfig is the stage's EFMatCongruencyTimingConfig.</summary>
    public class EFMatCountermandingResponderConfig : GeneralTaskResponderConfig
    {
    }

    /// <summary>Runs the countermanding stages and ends once they are done.</summary>
    public class EFMatCountermandingTaskController : EFMatCongruencyTaskController
    {
        protected override void AllTasksDone()
        {
            TaskDone(null);
        }

        protected override EFMatCongruencyTasks CreateTasks()
        {
            return new EFMatCountermandingTasks
            {
                TaskConfg = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }
    }
}
