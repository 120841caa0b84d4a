/*
 * Turns the results of one countermanding block into a per-trial JSON log, running totals and a
 * battery-log summary. Each trial result goes to the trial logger and to the accumulator. The
 * accumulator sorts it by alien kind into hit, miss or no-response and keeps a running sum of hit
 * reaction times. Output then derives the average that the summary logger writes. Both the trial
 * logger and the accumulator read the result as an EFMatCountermandingTaskTrialResult.
 */
using EFMat;
using EFMatCongruency;
using LightJson;
using TaskPattern;

namespace EFMatCountermanding
{
    /// <summary>
    /// Writes one log a block: a Start event, a Trial event a trial (the alien, its side, the
    /// right side, the side tapped, whether it was right and whether it timed out), an End event.
    /// </summary>
    public class EFMatCountermandingTrialLogger : EFMatTrialLogger
    {
        /// <summary>
        /// Created on demand: AddResults and EndTrialLogger each open the log themselves if
        /// BeginTrialLogger has not run.
        /// </summary>
        private GeneralPartLog trialLog;

        public override void BeginTrialLogger()
        {
            // The log is named by logName with the EFMat prefix.
            trialLog = LogManager.CreateGeneralLog("EFMat" + logName, serializedStageInfo, serializedScriptContext, null, false);
            trialLog.LogJsonObject(new JsonObject { ["Event"] = "Start", ["Time"] = RALNOFEN.Utility.Epoch.Time });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatCountermandingTaskTrialResult;
            if (trialLog == null)
            {
                BeginTrialLogger();
            }
            // Stimulus comes from the alien kind, not its side. ReactionTime is -1 on a timeout
            // and otherwise response minus presentation time; for example, 12.8 - 12.2 gives 0.6.
            trialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Trial",
                ["TrialNumber"] = result.trialIndex,
                ["Stimulus"] = EFMatCountermandingItemConfigurator.IsTarget(result.item) ? "Target" : "NonTarget",
                ["Side"] = result.item.direction.ToString(),
                ["CorrectResponse"] = result.correctResponse.ToString(),
                ["Response"] = result.response.ToString(),
                ["IsCorrect"] = result.isCorrect,
                ["IsNoResponse"] = result.timedOut,
                ["PresentationTime"] = result.presentationTime,
                ["ResponseTime"] = result.responseTime,
                ["ReactionTime"] = result.timedOut ? -1 : result.responseTime - result.presentationTime,
            });
        }

        public override void EndTrialLogger()
        {
            // Opening the log here means a block with no trials still gets both a Start and an End
            // event.
            if (trialLog == null)
            {
                BeginTrialLogger();
            }
            trialLog.LogJsonObject(new JsonObject { ["Event"] = "End", ["Time"] = RALNOFEN.Utility.Epoch.Time });
        }
    }

    public class EFMatCountermandingAccumulatorOutput : EFMatAccumulatorOutput
    {
        /// <summary>
        /// Each result raises totalTrials and exactly one of the six counters below, so totalTrials
        /// always equals their sum.
        /// </summary>
        public int totalTrials;
        public int targetHits, targetMisses, targetNoResponses;
        public int nonTargetHits, nonTargetMisses, nonTargetNoResponses;
        public double hitAverageReactionTime;
    }

    /// <summary>
    /// Counts hits, misses (a wrong tap) and no-responses for the yellow and the blue aliens, and
    /// averages the reaction time of the hits.
    /// </summary>
    public class EFMatCountermandingAccumulator : EFMatAccumulator
    {
        private EFMatCountermandingAccumulatorOutput _output => AccumulatorOutput as EFMatCountermandingAccumulatorOutput;
        /// <summary>
        /// Kept outside the output object; only hits add to it, so misses and timeouts never affect
        /// the average.
        /// </summary>
        private double hitReactionTimeSum;

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatCountermandingAccumulatorOutput();
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatCountermandingTaskTrialResult;
            bool target = EFMatCountermandingItemConfigurator.IsTarget(result.item);
            _output.totalTrials++;
            // A timeout is checked before correctness, so a timed-out trial is counted as a
            // no-response and never as a hit or a miss.
            if (result.timedOut)
            {
                if (target) _output.targetNoResponses++; else _output.nonTargetNoResponses++;
            }
            else if (result.isCorrect)
            {
                if (target) _output.targetHits++; else _output.nonTargetHits++;
                hitReactionTimeSum += result.responseTime - result.presentationTime;
            }
            else
            {
                if (target) _output.targetMisses++; else _output.nonTargetMisses++;
            }
        }

        public override ITaskAccumulatorOutput Output()
        {
            if (_output == null) return null;
            int hits = _output.targetHits + _output.nonTargetHits;
            // Recomputed from the running sum on every call; with no hits the average is 0 instead
            // of a division by zero. For example, two hits at 0.4 and 0.6 give 1.0 / 2 = 0.5.
            _output.hitAverageReactionTime = hits == 0 ? 0 : hitReactionTimeSum / hits;
            return _output;
        }
    }

    /// <summary>Writes the block's counts to the battery log under the block's log name.</summary>
    public class EFMatCountermandingSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // A null or differently typed output is logged with every count at zero.
            var output = accumulatorOutput as EFMatCountermandingAccumulatorOutput ?? new EFMatCountermandingAccumulatorOutput();
            LogManager.GetBatteryLog().LogJsonObject(logName, startTime, new JsonObject
            {
                ["Parameters"] = serializedScriptContext,
                ["TotalTrials"] = output.totalTrials,
                ["TargetHits"] = output.targetHits,
                ["TargetMisses"] = output.targetMisses,
                ["TargetNoResponse"] = output.targetNoResponses,
                ["NonTargetHits"] = output.nonTargetHits,
                ["NonTargetMisses"] = output.nonTargetMisses,
                ["NonTargetNoResponse"] = output.nonTargetNoResponses,
                ["HitAverageReactionTime"] = output.hitAverageReactionTime,
                ["StartTime"] = startTime,
                ["EndTime"] = RALNOFEN.Utility.Epoch.Time,
            });
        }
    }
}
