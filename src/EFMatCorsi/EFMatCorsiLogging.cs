/*
 * Scores, logs and totals Corsi trials. Each trial result gets one row from EFMatCorsiTrialLogger
 * and is counted by EFMatCorsiAccumulator. The accumulator's Output then works out the hit
 * accuracy, and EFMatCorsiSummaryLogger.Finalize writes those totals to the battery log. The trial
 * logger needs SetTrialIndex and SetConfigurator before AddResults, since the row's trial number
 * and target come from them. The distractor counts reach the summary only through
 * SetDistractorVariables, which stores them as given rather than summing them.
 */
using System.Collections.Generic;
using System.Linq;
using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatCorsi
{
    /// <summary>
    /// What a practice trial's feedback shows: correct or not, for duration seconds.
    /// </summary>
    public class EFMatCorsiFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public float duration;
    }

    /// <summary>
    /// Scores a tapped sequence against the target sequence: correct only when both are the same;
    /// a tap at the position its block has in the target counts as perfect, every other tap as
    /// imperfect.
    /// </summary>
    public static class EFMatCorsiCorrectnessChecker
    {
        /// <summary>
        /// Null lists count as empty, so two nulls score as correct with no taps. For example,
        /// target [2,5,1] against input [2,1,5] matches only at index 0, giving (false, 1, 2).
        /// </summary>
        public static (bool isCorrect, int numPerfect, int numImperfect) CheckCorrectness(List<int> target, List<int> input)
        {
            target = target ?? new List<int>();
            input = input ?? new List<int>();

            int numPerfect = 0;
            for (int i = 0; i < input.Count; i++)
            {
                // The bound check keeps an input longer than the target from reading past the
                // target's end. Taps beyond the target always fall into the imperfect count.
                if (i < target.Count && input[i] == target[i]) numPerfect++;
            }

            // Both tests are needed. With only numPerfect == target.Count, input [2,5,1,3] against
            // target [2,5,1] would pass; the length test makes it incorrect with 3 perfect taps
            // and 1 imperfect.
            bool isCorrect = input.Count == target.Count && numPerfect == target.Count;
            return (isCorrect, numPerfect, input.Count - numPerfect);
        }
    }

    /// <summary>
    /// Writes one row a Corsi trial (target, taps, scores and times) to the trial log named by
    /// logName.
    /// </summary>
    public class EFMatCorsiTrialLogger : EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private int trialIndex;
        private EFMatCorsiItemConfigurator itemConfigurator;
        private EFMatCorsiTaskConfig taskConfig;

        public void SetTrialIndex(int index)
        {
            trialIndex = index;
        }

        public void SetConfigurator(EFMatCorsiItemConfigurator configurator, EFMatCorsiTaskConfig config)
        {
            itemConfigurator = configurator;
            taskConfig = config;
        }

        public override void BeginTrialLogger()
        {
            // When logName is null or empty, the log is named "EFMatCorsi". The Start event marks
            // when the log opened.
            TrialLog = LogManager.CreateGeneralLog(string.IsNullOrEmpty(logName) ? "EFMatCorsi" : logName, serializedStageInfo, serializedScriptContext, null, false);
            TrialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Start",
                ["Time"] = Epoch.Time,
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatCorsiTaskTrialResult;
            // With includeFeedbackTimeInReactionTime set, the response time is the moment this row
            // is written, which comes after any feedback. Otherwise it is the response time
            // recorded in the trial result.
            double responseTime = includeFeedbackTimeInReactionTime ? Epoch.Time : result.responseTime;
            // If BeginTrialLogger was not called, it runs here, so a Start event always comes
            // before the first trial row.
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            // The target comes from the configurator's current trial. The configurator must
            // therefore still hold this trial when AddResults runs; with no trial, an empty array
            // is logged.
            var target = itemConfigurator?.Trial?.targetSequence ?? new List<int>();
            var actions = new JsonArray();
            // Each action tuple becomes a five-element array in the tuple's own order. A null
            // action log gives an empty array.
            foreach (var action in result.actionLog ?? new List<(int, int, bool, double, double)>())
            {
                actions.Add(new JsonArray { action.Item1, action.Item2, action.Item3, action.Item4, action.Item5 });
            }

            // For example, a response at 12.8 with the response starting at 10.0 logs a
            // ReactionTime of 2.8. A timed-out trial logs -1 and IsNoResponse true.
            TrialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Trial",
                ["TrialNumber"] = trialIndex,
                ["IsComplex"] = taskConfig != null && taskConfig.isComplex,
                ["Target"] = new JsonArray(target.Select(i => (JsonValue)i).ToArray()),
                ["Response"] = new JsonArray((result.response ?? new List<int>()).Select(i => (JsonValue)i).ToArray()),
                ["IsCorrect"] = result.isCorrect,
                ["NumberPerfect"] = result.numberPerfect,
                ["NumberImperfect"] = result.numberImperfect,
                ["ClearCount"] = result.clearCount,
                ["TappedButtonCount"] = result.tappedButtonCount,
                ["PresentationTime"] = result.presentationTime,
                ["ResponseStartTime"] = result.responseStartTime,
                ["ResponseTime"] = responseTime,
                ["ReactionTime"] = result.timedOut ? -1 : responseTime - result.responseStartTime,
                ["IsNoResponse"] = result.timedOut,
                ["Actions"] = actions,
            });
        }

        public override void EndTrialLogger()
        {
            // The End event is written only if a log was opened, through BeginTrialLogger or a
            // first AddResults.
            if (TrialLog == null) return;
            TrialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "End",
                ["Time"] = Epoch.Time,
            });
        }
    }

    public class EFMatCorsiAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int totalPerfectTaps;
        public int totalImperfectTaps;
        /// <summary>
        /// The length of the longest target sequence answered correctly.
        /// </summary>
        public int longestCorrectSpan;
        /// <summary>
        /// This is left at zero while trials are added. Output computes it from totalCorrect and
        /// totalTrials.
        /// </summary>
        public float totalHitAccuracy;
        /// <summary>
        /// The three distractor fields are set all at once by SetDistractorVariables, which
        /// replaces any earlier values rather than adding to them.
        /// </summary>
        public int distractorHits;
        public int distractorMisses;
        public int distractorNoResponses;
    }

    /// <summary>
    /// Counts the Corsi trials: correct, incorrect and unanswered (timed-out) trials, perfect and
    /// imperfect taps, the longest correct span, and the distractor counts the task hands over.
    /// </summary>
    public class EFMatCorsiAccumulator : EFMatAccumulator
    {
        private EFMatCorsiTaskConfig taskConfig;
        /// <summary>
        /// This is null until AccumulatorOutput holds an EFMatCorsiAccumulatorOutput.
        /// </summary>
        private EFMatCorsiAccumulatorOutput _output => AccumulatorOutput as EFMatCorsiAccumulatorOutput;

        public void SetTaskConfig(EFMatCorsiTaskConfig config)
        {
            taskConfig = config;
        }

        public void SetDistractorVariables(int hits, int misses, int noResponses)
        {
            // The output object is created here when needed, so the distractor counts can be
            // stored before any trial has been added.
            if (AccumulatorOutput == null) AccumulatorOutput = CreateOutputObject();
            _output.distractorHits = hits;
            _output.distractorMisses = misses;
            _output.distractorNoResponses = noResponses;
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatCorsiAccumulatorOutput();
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as EFMatCorsiTaskTrialResult;

            _output.totalTrials++;
            // A timed-out trial counts only as no response, even when its isCorrect flag is set.
            // Each trial lands in exactly one of the three counts.
            if (result.timedOut) _output.totalNoResponse++;
            else if (result.isCorrect) _output.totalCorrect++;
            else _output.totalIncorrect++;

            // Tap counts are added for every trial, timed-out ones included.
            _output.totalPerfectTaps += result.numberPerfect;
            _output.totalImperfectTaps += result.numberImperfect;

            if (!result.timedOut && result.isCorrect && result.response != null)
            {
                // A correct response has the target's length, so spans of 3 and 4 answered
                // correctly, followed by an incorrect 5, leave 4.
                _output.longestCorrectSpan = System.Math.Max(_output.longestCorrectSpan, result.response.Count);
            }
        }

        public override ITaskAccumulatorOutput Output()
        {
            if (_output == null) return null;
            // Unanswered trials count in the denominator, so 6 correct out of 8 trials gives 0.75.
            // With zero trials the accuracy is 0, which avoids dividing by zero.
            _output.totalHitAccuracy = _output.totalTrials == 0 ? 0f : (float)_output.totalCorrect / _output.totalTrials;
            return _output;
        }
    }

    /// <summary>
    /// Writes the Corsi summary to the battery log under the task's log name.
    /// </summary>
    public class EFMatCorsiSummaryLogger : EFMatSummaryLogger
    {
        /// <summary>
        /// If SetStimType is never called, this keeps the enum's default value.
        /// </summary>
        private EFMatCorsiDatasetItem.StimType stimType;
        private EFMatCorsiTaskConfig taskConfig;

        public void SetStimType(EFMatCorsiDatasetItem.StimType type)
        {
            stimType = type;
        }

        public void SetTaskConfig(EFMatCorsiTaskConfig config)
        {
            taskConfig = config;
        }

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            var output = accumulatorOutput as EFMatCorsiAccumulatorOutput;
            // Output of any other type is ignored, and nothing is logged.
            if (output == null) return;

            // TotalHits carries the correct trials and TotalMisses the incorrect ones. Unanswered
            // trials go only to TotalNoResponse.
            var data = new JsonObject
            {
                ["Parameters"] = serializedScriptContext,
                ["StimType"] = stimType.ToString(),
                ["IsComplex"] = taskConfig != null && taskConfig.isComplex,
                ["TotalTrials"] = output.totalTrials,
                ["TotalHits"] = output.totalCorrect,
                ["TotalMisses"] = output.totalIncorrect,
                ["TotalNoResponse"] = output.totalNoResponse,
                ["TotalHitAccuracy"] = output.totalHitAccuracy,
                ["TotalPerfectTaps"] = output.totalPerfectTaps,
                ["TotalImperfectTaps"] = output.totalImperfectTaps,
                ["LongestCorrectSpan"] = output.longestCorrectSpan,
                ["DistractorHits"] = output.distractorHits,
                ["DistractorMisses"] = output.distractorMisses,
                ["DistractorNoResponse"] = output.distractorNoResponses,
                ["StartTime"] = startTime,
                ["EndTime"] = Epoch.Time,
            };
            // The entry is keyed by the task's log name and its start time. EndTime is the moment
            // Finalize runs.
            LogManager.GetBatteryLog().LogJsonObject(logName, startTime, data);
        }
    }
}
