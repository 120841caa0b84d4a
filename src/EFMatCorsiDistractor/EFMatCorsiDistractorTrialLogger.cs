/*
 * Records distractor trials as JSON events in a general log: a Start event when the log opens, one
 * Trial event per result, and an End event. The owning code sets context through SetTrialIndex,
 * SetStimNumber and SetConfigurator before results arrive, because AddResults reads those fields
 * when it writes each row. If BeginTrialLogger has not run, the log opens on the first result.
 */
using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatCorsiDistractor
{
    /// <summary>
    /// Writes one row a distractor trial (the Corsi trial and item it interrupted, the side shown,
    /// the answer's correctness and times) to the trial log named by logName.
    /// </summary>
    public class EFMatCorsiDistractorTrialLogger : EFMatTrialLogger
    {
        /// <summary>
        /// Null until BeginTrialLogger runs; AddResults and EndTrialLogger both check it before
        /// writing.
        /// </summary>
        private GeneralPartLog TrialLog;
        private int corsiTrialIndex;
        private int stimNumber;
        private EFMatCorsiDistractorItemConfigurator itemConfigurator;
        private EFMatCorsiDistractorTaskConfig taskConfig;

        public void SetTrialIndex(int index)
        {
            corsiTrialIndex = index;
        }

        public void SetStimNumber(int number)
        {
            stimNumber = number;
        }

        public void SetConfigurator(EFMatCorsiDistractorItemConfigurator configurator, EFMatCorsiDistractorTaskConfig config)
        {
            itemConfigurator = configurator;
            taskConfig = config;
        }

        public override void BeginTrialLogger()
        {
            // Falls back to the fixed name when logName is null or empty.
            TrialLog = LogManager.CreateGeneralLog(string.IsNullOrEmpty(logName) ? "EFMatCorsiDistractor" : logName, serializedStageInfo, serializedScriptContext, null, false);
            TrialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Start",
                ["Time"] = Epoch.Time,
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatCorsiDistractorTaskTrialResult;
            // With includeFeedbackTimeInReactionTime set, the response time is the moment of
            // logging, after feedback, instead of the result's own response time, and ReactionTime
            // below is derived from whichever was chosen; for example, presentation at 100.0 and
            // logging at 101.5 gives a ReactionTime of 1.5.
            double responseTime = includeFeedbackTimeInReactionTime ? Epoch.Time : result.responseTime;
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            // Without a configurator, TrialNumber is -1 and Target is null; a timed-out trial logs
            // a ReactionTime of -1 whatever its times.
            TrialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Trial",
                ["CorsiTrialNumber"] = corsiTrialIndex,
                ["StimNumber"] = stimNumber,
                ["TrialNumber"] = itemConfigurator == null ? -1 : itemConfigurator.trialIndex,
                ["Target"] = itemConfigurator?.Trial()?.direction.ToString(),
                ["IsCorrect"] = result.isCorrect,
                ["AccuracyAfterAnswer"] = result.accuracyAfterAnswer,
                ["FirstClickTime"] = result.firstClickTime,
                ["PresentationTime"] = result.presentationTime,
                ["ResponseTime"] = responseTime,
                ["ReactionTime"] = result.timedOut ? -1 : responseTime - result.presentationTime,
                ["IsNoResponse"] = result.timedOut,
                ["UsingDragMode"] = taskConfig != null && taskConfig.UsingDragMode,
            });
        }

        public override void EndTrialLogger()
        {
            // A log that was never started gets no End event.
            if (TrialLog == null) return;
            TrialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "End",
                ["Time"] = Epoch.Time,
            });
        }
    }
}
