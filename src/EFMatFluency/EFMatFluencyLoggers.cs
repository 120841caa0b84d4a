/*
 * Records a fluency block's results in two places. The trial logger writes a Start event, one
 * Trial event per scored trial and an End event to a general log, opening that log on first use if
 * BeginTrialLogger was not called. The accumulator counts each result as correct, incorrect or no
 * response and keeps the reaction times of correct trials; Output derives accuracy and the mean
 * from them. The summary logger takes that output and writes the totals with start and end times
 * to the battery log, keyed by logName and startTime.
 */
using System.Collections.Generic;
using EFMat;
using LightJson;
using TaskPattern;

namespace EFMatFluency
{
    /// <summary>
    /// Writes one log a block: a Start event, a Trial event a scored trial (the problem, the
    /// typed answer, whether it was right or timed out, and the reaction time), then an End event.
    /// </summary>
    public class EFMatFluencyTrialLogger : EFMatTrialLogger
    {
        /// <summary>
        /// Null until BeginTrialLogger runs.
        /// </summary>
        private GeneralPartLog trialLog;

        public override void BeginTrialLogger()
        {
            // The log is named "EFMat" plus logName; with logName "Countermanding" it is
            // "EFMatCountermanding".
            trialLog = LogManager.CreateGeneralLog("EFMat" + logName, serializedStageInfo, serializedScriptContext, null, false);
            trialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Start",
                ["Time"] = RALNOFEN.Utility.Epoch.Time,
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatFluencyTaskTrialResult;
            // Opens the log lazily so a Start event always precedes the first Trial event.
            if (trialLog == null)
            {
                BeginTrialLogger();
            }
            // With includeFeedbackTimeInReactionTime set and an answer given, the current time
            // after feedback replaces the recorded response time. ReactionTime is then
            // responseTime minus presentationTime: presented at 100.0 and answered at 101.5 gives
            // 1.5; a timeout logs -1. The accumulator uses result.responseTime regardless, so its
            // mean can be smaller than the logged values.
            double responseTime = includeFeedbackTimeInReactionTime && !result.timedOut ? RALNOFEN.Utility.Epoch.Time : result.responseTime;
            trialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Trial",
                ["TrialNumber"] = result.trialIndex,
                ["Item"] = EFMatFluencyStimulusView.ProblemText(result.item),
                ["CorrectAnswer"] = result.item.answer,
                ["Answer"] = result.response,
                ["IsCorrect"] = result.isCorrect,
                ["TimedOut"] = result.timedOut,
                ["PresentationTime"] = result.presentationTime,
                ["ResponseTime"] = responseTime,
                ["ReactionTime"] = result.timedOut ? -1 : responseTime - result.presentationTime,
            });
        }

        public override void EndTrialLogger()
        {
            // Opening here gives a block with no trials a Start and End pair.
            if (trialLog == null)
            {
                BeginTrialLogger();
            }
            trialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "End",
                ["Time"] = RALNOFEN.Utility.Epoch.Time,
            });
        }
    }

    /// <summary>
    /// Filled by the accumulator; accuracy and correctAverageReactionTime are set only in Output.
    /// </summary>
    public class EFMatFluencyAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public double accuracy;
        public double correctAverageReactionTime;
    }

    /// <summary>
    /// Counts the scored trials as correct, incorrect (answered wrong) or no response, and
    /// averages the reaction time of the correct ones.
    /// </summary>
    public class EFMatFluencyAccumulator : EFMatAccumulator
    {
        private EFMatFluencyAccumulatorOutput _output => AccumulatorOutput as EFMatFluencyAccumulatorOutput;
        /// <summary>
        /// Reaction times of answered, correct trials only; kept for the accumulator's lifetime.
        /// </summary>
        private readonly List<double> correctReactionTimes = new List<double>();

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatFluencyAccumulatorOutput();
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatFluencyTaskTrialResult;
            _output.totalTrials++;
            // Timeout is tested first, so a timed-out trial counts as no response whatever
            // isCorrect holds.
            if (result.timedOut)
            {
                _output.totalNoResponse++;
            }
            else if (result.isCorrect)
            {
                _output.totalCorrect++;
                correctReactionTimes.Add(result.responseTime - result.presentationTime);
            }
            else
            {
                _output.totalIncorrect++;
            }
        }

        /// <summary>Null before the first scored trial.</summary>
        public override ITaskAccumulatorOutput Output()
        {
            if (_output == null) return null;
            // Timeouts count in the denominator: 8 correct of 10 trials with 1 timeout gives 0.8;
            // no trials gives 0 instead of dividing by zero.
            _output.accuracy = _output.totalTrials == 0 ? 0 : (double)_output.totalCorrect / _output.totalTrials;
            double sum = 0;
            correctReactionTimes.ForEach(x => sum += x);
            // Mean of the correct trials' times; 0 when there were none.
            _output.correctAverageReactionTime = correctReactionTimes.Count == 0 ? 0 : sum / correctReactionTimes.Count;
            return _output;
        }
    }

    /// <summary>
    /// Writes the block's counts to the battery log under the block's log name; a block with no
    /// scored trial writes zeros.
    /// </summary>
    public class EFMatFluencySummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // A null or differently typed output becomes an all-zero one, so the summary still
            // writes.
            var output = accumulatorOutput as EFMatFluencyAccumulatorOutput ?? new EFMatFluencyAccumulatorOutput();
            var summary = new JsonObject
            {
                ["Parameters"] = serializedScriptContext,
                ["TotalTrials"] = output.totalTrials,
                ["TotalCorrect"] = output.totalCorrect,
                ["TotalIncorrect"] = output.totalIncorrect,
                ["TotalNoResponse"] = output.totalNoResponse,
                ["Accuracy"] = output.accuracy,
                ["CorrectAverageReactionTime"] = output.correctAverageReactionTime,
                ["StartTime"] = startTime,
                ["EndTime"] = RALNOFEN.Utility.Epoch.Time,
            };
            // Written under logName with the block's startTime.
            LogManager.GetBatteryLog().LogJsonObject(logName, startTime, summary);
        }
    }
}
