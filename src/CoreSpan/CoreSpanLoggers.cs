/*
 * Turns CoreSpan trial results into logs. CoreSpanTrialLogger writes each answer as it arrives,
 * and CoreSpanAccumulator tallies the block. CoreSpanSummaryLogger then writes those tallies to
 * the battery log. Each class casts its input to CoreSpan's own result or output type, so passing
 * another task's type throws an invalid cast.
 */
using System;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace CoreSpan
{
    /// <summary>
    /// Writes one "CoreSpanTrial" log per block: a Start event, one Trial event per answer, then an
    /// End event.
    /// </summary>
    public class CoreSpanTrialLogger : GeneralTaskTrialLogger
    {
        private GeneralPartLog TrialLog;
        /// <summary>
        /// Passed to CreateGeneralLog when the log is opened, so it has to be set before the first
        /// BeginTrialLogger or AddResults call.
        /// </summary>
        public JsonObject serializedStageInfo;

        public void BeginTrialLogger()
        {
            // Each call opens a new log and drops the reference to the one before.
            TrialLog = LogManager.CreateGeneralLog("CoreSpanTrial", serializedStageInfo);
            TrialLog.LogJsonObject(new JsonObject { { "Event", "Start" }, { "Time", Epoch.Time } });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Opens the log on first use, so a Start event comes before the first Trial event even
            // when BeginTrialLogger was never called.
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }
            var result = (CoreSpanTaskTrialResult)taskTrialResult;
            TrialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Trial" },
                { "Sequence", result.sequence },
                { "Span", result.span },
                { "Response", result.response },
                { "CorrectResponse", result.correctResponse },
                { "IsCorrect", result.isCorrect },
                { "NumbersCorrect", result.numbersCorrect },
                { "LettersCorrect", result.lettersCorrect },
                { "TimedOut", result.timedOut },
                { "PresentationTime", result.presentationTime },
                { "ResponseStartTime", result.responseStartTime },
                { "ResponseSubmitTime", result.responseSubmitTime },
                { "ReactionTime", CalculateReactionTime(result.responseStartTime, result.responseSubmitTime, result.timedOut, 1f) }
            });
        }

        public void EndTrialLogger()
        {
            // If no log was opened, nothing is written, so an End event never appears without a
            // Start.
            TrialLog?.LogJsonObject(new JsonObject { { "Event", "End" }, { "Time", Epoch.Time } });
        }
    }

    /// <summary>Counts the answers of one block and the longest span answered right.</summary>
    public class CoreSpanAccumulator : GeneralTaskAccumulator
    {
        private readonly CoreSpanAccumulatorOutput _output = new CoreSpanAccumulatorOutput();

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = (CoreSpanTaskTrialResult)taskTrialResult;
            // A timeout counts only as no response, so the three counts add up to totalTrials.
            _output.totalTrials++;
            if (result.timedOut) _output.totalNoResponse++;
            else if (result.isCorrect) _output.totalCorrect++;
            else _output.totalIncorrect++;
            // Reads isCorrect alone, so the span of a correct result counts here whatever timedOut
            // says. Example: correct spans of 3, 5 and 4 leave 5; with no correct answer the value
            // stays 0.
            if (result.isCorrect) _output.longestCorrectSpan = Math.Max(_output.longestCorrectSpan, result.span);
        }

        /// <summary>
        /// Returns the same object each time, so later AddResults calls keep changing output
        /// already handed out.
        /// </summary>
        public override ITaskAccumulatorOutput Output() => _output;
    }

    public class CoreSpanAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int longestCorrectSpan;
    }

    public class CoreSpanSummaryLogger : GeneralTaskSummaryLogger
    {
        public JsonObject serializedScriptContext;
        /// <summary>
        /// Has to be set before Finalize runs. It is logged both as the entry's time and under
        /// StartTime, while EndTime is read when Finalize runs.
        /// </summary>
        public double StartTime;

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            var output = (CoreSpanAccumulatorOutput)accumulatorOutput;
            LogManager.GetBatteryLog().LogJsonObject("CoreSpan", StartTime, new JsonObject
            {
                ["Parameters"] = serializedScriptContext,
                ["TotalTrials"] = output.totalTrials,
                ["NumCorrect"] = output.totalCorrect,
                ["NumIncorrect"] = output.totalIncorrect,
                ["NoResponse"] = output.totalNoResponse,
                ["LongestCorrectSpan"] = output.longestCorrectSpan,
                ["StartTime"] = StartTime,
                ["EndTime"] = Epoch.Time
            });
        }
    }
}
