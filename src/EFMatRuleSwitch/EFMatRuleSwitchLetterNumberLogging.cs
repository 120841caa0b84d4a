/*
 * Turns letter-number rule-switch trials into log data. The accumulator puts each added result
 * into the total group, the letter or number group and either the switch or the non-switch group.
 * Output then computes accuracy and hit reaction times for each group, and the summary logger
 * writes these as flat keys. The trial logger writes one row per trial. Both the accumulator and
 * the trial logger read the current trial's dataset item from outside the result, so SetTrialData
 * and SetItemConfig1 must be given it before results are added.
 */
using System.Collections.Generic;
using System.Linq;
using EFMat;
using EFMatCongruency;
using RALNOFEN.Utility;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// The letter-number accumulator: like EFMatRuleSwitchAccumulator, with the per-rule counts
    /// split by the trial's letterNumTrialType ("Letter" or "Number") instead of colour and shape.
    /// Timed-out trials count only as no-responses; reaction times are of hits.
    /// </summary>
    public class EFMatRuleSwitchLetterNumberAccumulator : EFMatAccumulator
    {
        /// <summary>
        /// DoAddResults reads letterNumTrialType from this field, so it must hold the item of the
        /// result being added, and it must not be null.
        /// </summary>
        private EFMatCongruencyDatasetItem _trialData;

        /// <summary>
        /// Each group has its own list, which holds the reaction times of hits only; Summarize
        /// averages these and takes their median.
        /// </summary>
        private readonly List<double> _totalHitReactionTimes = new List<double>();
        private readonly List<double> _letterHitReactionTimes = new List<double>();
        private readonly List<double> _numberHitReactionTimes = new List<double>();
        private readonly List<double> _switchHitReactionTimes = new List<double>();
        private readonly List<double> _nonSwitchHitReactionTimes = new List<double>();

        private EFMatRuleSwitchLetterNumberAccumulatorOutput _output => AccumulatorOutput as EFMatRuleSwitchLetterNumberAccumulatorOutput;

        public void SetTrialData(EFMatCongruencyDatasetItem trialData)
        {
            _trialData = trialData;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatRuleSwitchLetterNumberAccumulatorOutput();
        }

        protected override void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatRuleSwitchTaskTrialResult;
            // The reaction time is computed for every trial but kept only for hits, e.g. a
            // presentation at 12.0 and a response at 12.8 give 0.8.
            double reactionTime = result.responseTime - result.presentationTime;

            _output.totalTrials++;
            Count(_output.total, result, _totalHitReactionTimes, reactionTime);

            // The test is an exact, case-sensitive match, so a trial of any other type falls into
            // neither group, and Letter plus Number can come to less than Total.
            if (_trialData.letterNumTrialType == "Letter") Count(_output.letter, result, _letterHitReactionTimes, reactionTime);
            else if (_trialData.letterNumTrialType == "Number") Count(_output.number, result, _numberHitReactionTimes, reactionTime);

            if (result.isSwitchTrial) Count(_output.switchTrials, result, _switchHitReactionTimes, reactionTime);
            else Count(_output.nonSwitchTrials, result, _nonSwitchHitReactionTimes, reactionTime);
        }

        private static void Count(EFMatRuleSwitchLetterNumberAccumulatorOutput.Group group, EFMatRuleSwitchTaskTrialResult result, List<double> hitReactionTimes, double reactionTime)
        {
            // Timeout is checked first, so a timed-out trial counts as a no-response whatever
            // isCorrect says; each trial adds exactly one count to each group it reaches.
            if (result.timedOut) { group.noResponses++; return; }
            if (!result.isCorrect) { group.misses++; return; }
            group.hits++;
            hitReactionTimes.Add(reactionTime);
        }

        public override TaskPattern.ITaskAccumulatorOutput Output()
        {
            // Each call recomputes every summary field from the lists, so calling it again after
            // more results gives current figures.
            if (_output == null) return null;

            Summarize(_output.total, _totalHitReactionTimes);
            Summarize(_output.letter, _letterHitReactionTimes);
            Summarize(_output.number, _numberHitReactionTimes);
            Summarize(_output.switchTrials, _switchHitReactionTimes);
            Summarize(_output.nonSwitchTrials, _nonSwitchHitReactionTimes);
            return _output;
        }

        /// <summary>
        /// Accuracy is hits over all trials of the group, no-responses included; the average and
        /// median reaction times are of the hits (0 without hits).
        /// </summary>
        private static void Summarize(EFMatRuleSwitchLetterNumberAccumulatorOutput.Group group, List<double> hitReactionTimes)
        {
            // Accuracy is taken over all trials of the group, e.g. 3 hits, 1 miss and 1
            // no-response give 3/5 = 0.6; a group with no hits gets 0, which also avoids 0/0.
            int trials = group.hits + group.misses + group.noResponses;
            group.hitAccuracy = group.hits == 0 ? 0f : (float)group.hits / trials;
            group.hitAverageReactionTime = hitReactionTimes.Count == 0 ? 0 : hitReactionTimes.Average();

            // For the median, an odd count takes the middle value ([0.4, 0.6, 0.9] gives 0.6), and
            // an even count averages the two middle values ([0.4, 0.6, 0.9, 1.1] gives 0.75).
            var sorted = hitReactionTimes.OrderBy(t => t).ToList();
            if (sorted.Count == 0) group.hitMedianReactionTime = 0;
            else if (sorted.Count % 2 == 1) group.hitMedianReactionTime = sorted[sorted.Count / 2];
            else group.hitMedianReactionTime = (sorted[sorted.Count / 2 - 1] + sorted[sorted.Count / 2]) / 2.0;
        }
    }

    public class EFMatRuleSwitchLetterNumberAccumulatorOutput : EFMatAccumulatorOutput
    {
        /// <summary>The counts of one group of trials.</summary>
        public class Group
        {
            public int hits;
            public int misses;
            public int noResponses;
            public float hitAccuracy;
            public double hitAverageReactionTime;
            public double hitMedianReactionTime;
        }

        public int totalTrials;
        /// <summary>
        /// Every group is created with the output, so Count and Summarize never get a null group.
        /// </summary>
        public Group total = new Group();
        public Group letter = new Group();
        public Group number = new Group();
        public Group switchTrials = new Group();
        public Group nonSwitchTrials = new Group();
    }

    /// <summary>
    /// Writes the letter-number summary to the battery log under the task's log name.
    /// </summary>
    public class EFMatRuleSwitchLetterNumberSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput)
        {
            var output = accumulatorOutput as EFMatRuleSwitchLetterNumberAccumulatorOutput;
            // An output of another type is ignored and nothing is logged.
            if (output == null) return;

            // The keys are the group prefix followed by the figure, e.g. "LetterHitAccuracy";
            // EndTime is the moment of finalizing.
            var summaryLogData = new LightJson.JsonObject();
            summaryLogData.Add("Parameters", serializedScriptContext);
            summaryLogData.Add("TotalTrials", output.totalTrials);
            Add(summaryLogData, "Letter", output.letter);
            Add(summaryLogData, "Number", output.number);
            Add(summaryLogData, "Switch", output.switchTrials);
            Add(summaryLogData, "NonSwitch", output.nonSwitchTrials);
            Add(summaryLogData, "Total", output.total);
            summaryLogData.Add("StartTime", startTime);
            summaryLogData.Add("EndTime", Epoch.Time);

            LogManager.GetBatteryLog().LogJsonObject(logName, startTime, summaryLogData);
        }

        private static void Add(LightJson.JsonObject data, string prefix, EFMatRuleSwitchLetterNumberAccumulatorOutput.Group group)
        {
            data.Add(prefix + "Hits", group.hits);
            data.Add(prefix + "Misses", group.misses);
            data.Add(prefix + "NoResponse", group.noResponses);
            data.Add(prefix + "HitAccuracy", group.hitAccuracy);
            data.Add(prefix + "HitAverageReactionTime", group.hitAverageReactionTime);
            data.Add(prefix + "HitMedianReactionTime", group.hitMedianReactionTime);
        }
    }

    /// <summary>
    /// Writes one row a letter-number trial to the "EFMatRuleSwitch" trial log: the trial's
    /// letter/number type and problem (e.g. Number, Odd), the response, and its timing.
    /// </summary>
    public class EFMatRuleSwitchLetterNumberTrialLogger : EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private EFMatRuleSwitchLetterNumberItemConfigurator itemConfigurator;

        public override void BeginTrialLogger()
        {
            // AddResults calls this itself when no log exists, so the Start row always comes
            // before the first trial row.
            TrialLog = LogManager.CreateGeneralLog("EFMatRuleSwitch", serializedStageInfo, serializedScriptContext, null, false);
            TrialLog.LogJsonObject(new LightJson.JsonObject
            {
                { "Event", "Start" },
                { "Time", Epoch.Time }
            });
        }

        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatRuleSwitchTaskTrialResult;
            // With the flag set, the time of logging, which comes after feedback, replaces the
            // recorded response. The logged ReactionTime then includes the feedback, while the
            // accumulator always uses result.responseTime.
            double responseTime = includeFeedbackTimeInReactionTime ? Epoch.Time : result.responseTime;
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            // The number and problem fields come from the configurator's current trial and not
            // from the result, so the configurator must still hold the trial being logged.
            TrialLog.LogJsonObject(new LightJson.JsonObject
            {
                { "Event", "Trial" },
                { "TrialNumber", itemConfigurator.trialIndex },
                { "ProblemType", itemConfigurator.Trial().letterNumTrialType },
                { "Target", itemConfigurator.Trial().letterNumProblemType },
                { "StimA", itemConfigurator.Trial().problemValueStimA },
                { "StimB", itemConfigurator.Trial().problemValueStimB },
                { "Response", result.letterNumberResponse.Item2 },
                { "IsCorrect", result.isCorrect },
                { "IsSwitchTrial", result.isSwitchTrial },
                { "PresentationTime", result.presentationTime },
                { "ResponseTime", responseTime },
                { "ReactionTime", result.timedOut ? -1 : responseTime - result.presentationTime },
                { "IsNoResponse", result.timedOut }
            });
        }

        public override void EndTrialLogger()
        {
            // When no trial was logged and BeginTrialLogger never ran, no End row is written
            // either.
            if (TrialLog == null) return;
            TrialLog.LogJsonObject(new LightJson.JsonObject
            {
                { "Event", "End" },
                { "Time", Epoch.Time }
            });
        }

        /// <summary>
        /// AddResults reads the configurator set here, so it must be set first.
        /// </summary>
        public void SetItemConfig1(EFMatRuleSwitchLetterNumberItemConfigurator itemConfig)
        {
            itemConfigurator = itemConfig;
        }
    }
}
