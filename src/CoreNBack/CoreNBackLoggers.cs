/*
 * Logs and scores one n-back run. CoreNBackTrialLogger opens its trial log on the first result it
 * is given, writes a Start event, then one Trial entry per result, and writes an End event when
 * EndTrialLogger is called. CoreNBackAccumulator tallies the same results into a single
 * CoreNBackAccumulatorOutput. CoreNBackSummaryLogger reads that output in Finalize and writes one
 * battery log entry. That entry holds the tallies, the serialized parameters and the run's start
 * and end times.
 */
using System;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace CoreNBack
{
    /// <summary>
    /// Writes one "CoreNBackTrial" log per block run: a Start event, one Trial event per picture,
    /// then an End event.
    /// </summary>
    public class CoreNBackTrialLogger : GeneralTaskTrialLogger
    {
        /// <summary>
        /// Stays null until BeginTrialLogger runs, which AddResults triggers on the first trial.
        /// </summary>
        private GeneralPartLog TrialLog;
        public JsonObject serializedStageInfo;

        public void BeginTrialLogger()
        {
            // serializedStageInfo is read only here, so it must be set before the first trial is
            // logged; later changes are not seen.
            TrialLog = LogManager.CreateGeneralLog("CoreNBackTrial", serializedStageInfo);
            TrialLog.LogJsonObject(new JsonObject { { "Event", "Start" }, { "Time", Epoch.Time } });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }
            // Any other result type makes this cast throw.
            var result = (CoreNBackTaskTrialResult)taskTrialResult;
            var entry = new JsonObject
            {
                { "Event", "Trial" },
                { "Block", result.item.blockIndex },
                { "TrialInBlock", result.item.trialInBlock },
                { "NBack", result.item.nBack },
                { "StimType", result.item.stimType.ToString() },
                { "Stimulus", result.item.stimulus },
                { "TrialType", result.item.trialType.ToString() },
                { "Pressed", result.pressed },
                { "Outcome", result.outcome },
                { "IsCorrect", result.isCorrect },
                { "PresentationTime", result.presentationTime },
                { "ResponseStartTime", result.responseStartTime },
                { "ResponseTime", result.responseTime },
                { "ReactionTime", CalculateReactionTime(result.responseStartTime, result.responseTime, !result.pressed, 1f) }
            };
            // Runs before the entry is written, so fields added by an override land in the same
            // Trial entry.
            AddFields(entry, result);
            TrialLog.LogJsonObject(entry);
        }

        /// <summary>What a variant of the task adds to each trial's entry.</summary>
        protected virtual void AddFields(JsonObject entry, CoreNBackTaskTrialResult result)
        {
        }

        public void EndTrialLogger()
        {
            // If no trial was ever logged, the log was never created and no End event is written.
            TrialLog?.LogJsonObject(new JsonObject { { "Event", "End" }, { "Time", Epoch.Time } });
        }
    }

    /// <summary>Counts the hits, misses, false alarms (and those on lures) of one phase.</summary>
    public class CoreNBackAccumulator : GeneralTaskAccumulator
    {
        /// <summary>
        /// Output returns this same object, so a caller's reference keeps changing as more results
        /// are added.
        /// </summary>
        private readonly CoreNBackAccumulatorOutput _output = new CoreNBackAccumulatorOutput();

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = (CoreNBackTaskTrialResult)taskTrialResult;
            _output.totalTrials++;
            if (result.isCorrect) _output.correct++;
            // A pressed target adds to both targets and hits. A pressed lure adds to falseAlarms
            // and lureFalseAlarms alike, so lureFalseAlarms is always part of falseAlarms. Any
            // other trial type adds only to falseAlarms or correctRejections.
            switch (result.item.trialType)
            {
                case CoreNBackTrialType.Target:
                    _output.targets++;
                    if (result.pressed) _output.hits++; else _output.misses++;
                    break;
                case CoreNBackTrialType.Lure:
                    _output.lures++;
                    if (result.pressed) { _output.falseAlarms++; _output.lureFalseAlarms++; } else _output.correctRejections++;
                    break;
                default:
                    if (result.pressed) _output.falseAlarms++; else _output.correctRejections++;
                    break;
            }
            // For blocks at levels 2, 3, 2, highestDifficulty ends at 3 and endingDifficulty at 2.
            // With no trials, both stay 0.
            _output.highestDifficulty = Math.Max(_output.highestDifficulty, result.item.nBack);
            _output.endingDifficulty = result.item.nBack;
        }

        public override ITaskAccumulatorOutput Output() => _output;
    }

    public class CoreNBackAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int totalTrials;
        public int correct;
        public int targets;
        public int lures;
        public int hits;
        public int misses;
        public int falseAlarms;
        public int lureFalseAlarms;
        public int correctRejections;
        public int highestDifficulty;
        public int endingDifficulty;
    }

    public class CoreNBackSummaryLogger : GeneralTaskSummaryLogger
    {
        public JsonObject serializedScriptContext;
        /// <summary>
        /// Must be set before Finalize, since it is logged as the start time; EndTime is taken at
        /// the moment Finalize runs.
        /// </summary>
        public double StartTime;

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            var output = (CoreNBackAccumulatorOutput)accumulatorOutput;
            // Each call to Finalize writes one more entry.
            LogManager.GetBatteryLog().LogJsonObject("CoreNBack", StartTime, new JsonObject
            {
                ["Parameters"] = serializedScriptContext,
                ["TotalTrials"] = output.totalTrials,
                ["NumCorrect"] = output.correct,
                ["Targets"] = output.targets,
                ["Lures"] = output.lures,
                ["Hits"] = output.hits,
                ["Misses"] = output.misses,
                ["FalseAlarms"] = output.falseAlarms,
                ["LureFalseAlarms"] = output.lureFalseAlarms,
                ["CorrectRejections"] = output.correctRejections,
                ["HighestDifficulty"] = output.highestDifficulty,
                ["EndingDifficulty"] = output.endingDifficulty,
                ["StartTime"] = StartTime,
                ["EndTime"] = Epoch.Time
            });
        }
    }
}
