using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace PolyRules
{
    /// <summary>How an answer shape is chosen: by tapping it, by dragging onto it, or either.</summary>
    public enum PolyRulesInputMethod
    {
        Tap,
        Drag,
        Both,
    }

    /// <summary>
    /// How PolyRules trials are generated: how many trials, how many of the five features a trial's
    /// rule names, and how often a named feature must differ (rather than match) and how often
    /// neither answer fits, so that the correct response is to let the trial time out.
    /// </summary>
    public interface ITrialGenerationProperties : IPropertyGroup
    {
        int TrialCount { get; }
        int RuleCount { get; }
        double DifferentRuleChance { get; }
        double NoCorrectAnswerChance { get; }
    }

    [PropertyChoiceTitle("PolyRules Trial Generation", "PolyRulesTrialGeneration")]
    [IntFieldDisplay(nameof(TrialCount), "Trial Count", 20, 1, int.MaxValue, "")]
    [IntFieldDisplay(nameof(RuleCount), "Rules Per Trial", 2, 1, 5, "")]
    [DoubleFieldDisplay(nameof(DifferentRuleChance), "Different-Rule Chance", 0.3, 0.0, 1.0, "")]
    [DoubleFieldDisplay(nameof(NoCorrectAnswerChance), "No-Correct-Answer Chance", 0.0, 0.0, 1.0, "")]
    public class PolyRulesTrialGenerationProperties : CommonPropertyGroup, ITrialGenerationProperties
    {
        [DisplayInputField(nameof(TrialCount))] public int TrialCount { get; set; }
        [DisplayInputField(nameof(RuleCount))] public int RuleCount { get; set; }
        [DisplayInputField(nameof(DifferentRuleChance))] public double DifferentRuleChance { get; set; }
        [DisplayInputField(nameof(NoCorrectAnswerChance))] public double NoCorrectAnswerChance { get; set; }
    }

    /// <summary>
    /// The rule of a trial. Each feature is either not part of the rule (null), or must be the
    /// same as the stimulus's (true), or must differ from it (false). An answer fits the rule when
    /// it keeps every named feature as asked.
    /// </summary>
    public class PolyRulesRuleSet
    {
        public bool? Shape;
        public bool? Color;
        public bool? Texture;
        public bool? Size;
        public bool? ChildCount;

        /// <summary>For example "Same Shape, Different Color".</summary>
        public string DisplayText
        {
            get
            {
                var parts = new List<string>();
                void Add(bool? rule, string name)
                {
                    if (rule.HasValue) parts.Add((rule.Value ? "Same " : "Different ") + name);
                }
                Add(Shape, "Shape");
                Add(Color, "Color");
                Add(Texture, "Texture");
                Add(Size, "Size");
                Add(ChildCount, "Count");
                return string.Join(", ", parts);
            }
        }

        public bool Fits(ShapeBuildInstructions stimulus, ShapeBuildInstructions answer)
        {
            return Keeps(Shape, stimulus.Shape == answer.Shape)
                && Keeps(Color, stimulus.InnerColor == answer.InnerColor)
                && Keeps(Texture, stimulus.Texture == answer.Texture)
                && Keeps(Size, Mathf.Approximately(stimulus.SizeMultiplier, answer.SizeMultiplier))
                && Keeps(ChildCount, stimulus.ChildCount == answer.ChildCount);
        }

        private static bool Keeps(bool? rule, bool same) => !rule.HasValue || rule.Value == same;

        public JsonObject ToJson()
        {
            var json = new JsonObject();
            if (Shape.HasValue) json["Shape"] = Shape.Value;
            if (Color.HasValue) json["Color"] = Color.Value;
            if (Texture.HasValue) json["Texture"] = Texture.Value;
            if (Size.HasValue) json["Size"] = Size.Value;
            if (ChildCount.HasValue) json["ChildCount"] = ChildCount.Value;
            return json;
        }
    }

    /// <summary>
    /// One trial: the stimulus, its rule, the two answers and which of them fits (-1: neither, so
    /// the trial is answered by waiting). swap asks the response view to trade the answers' places.
    /// </summary>
    public class PolyRulesTaskDatasetItem
    {
        public ShapeBuildInstructions Stimulus;
        public PolyRulesRuleSet RuleSet;
        public ShapeBuildInstructions Answer1;
        public ShapeBuildInstructions Answer2;
        public int correctIndex;
        public float stimDuration;
        public bool swap;

        public JsonObject ToJson() => new JsonObject
        {
            { "Stimulus", Stimulus.ToJson() },
            { "Rule", RuleSet.ToJson() },
            { "RuleText", RuleSet.DisplayText },
            { "Answer1", Answer1.ToJson() },
            { "Answer2", Answer2.ToJson() },
            { "CorrectIndex", correctIndex },
            { "Swap", swap },
        };
    }

    /// <summary>What the views show of the current trial.</summary>
    public class PolyRulesTaskViewItemConfig
    {
        public ShapeBuildInstructions Stimulus;
        public PolyRulesRuleSet RuleSet;
        public ShapeBuildInstructions Answer1;
        public ShapeBuildInstructions Answer2;
    }

    /// <summary>
    /// Scores a response: the chosen answer must be the fitting one; a timeout is correct only
    /// when neither answer fits.
    /// </summary>
    public class PolyRulesTaskTrialEvaluator : ITrialEvaluator
    {
        private readonly PolyRulesTaskDatasetItem trial;

        public PolyRulesTaskTrialEvaluator(PolyRulesTaskDatasetItem trial)
        {
            this.trial = trial;
        }

        public bool Evaluate(bool timedOut, int selected)
        {
            return timedOut ? trial.correctIndex < 0 : selected == trial.correctIndex;
        }
    }

    /// <summary>
    /// The trials of a PolyRules run, generated from the trial generation properties: a random
    /// stimulus, a rule naming RuleCount features, one answer that fits and one that breaks a named
    /// feature (or two that break it), in random order. Answers trade places every
    /// MinTrialsBetweenSwaps to MaxTrialsBetweenSwaps trials (never when both are 0).
    /// </summary>
    public class PolyRulesTaskDataset : ITaskDataset
    {
        public PolyRulesTaskTrialEvaluator Evaluator { get; private set; }
        public PolyRulesTaskDatasetItem Trial { get; private set; }

        private readonly PolyRulesTaskConfig config;
        private int generated;
        private int trialsUntilSwap;

        public PolyRulesTaskDataset(PolyRulesTaskConfig config)
        {
            this.config = config;
            trialsUntilSwap = NextSwapGap();
        }

        /// <summary>The next trial, or null once TrialCount trials are made.</summary>
        public PolyRulesTaskDatasetItem NextTrial()
        {
            var props = config.TrialGenerationProps;
            if (props == null || generated >= props.TrialCount)
            {
                Trial = null;
                Evaluator = null;
                return null;
            }

            generated++;
            Trial = Generate(props);
            Evaluator = new PolyRulesTaskTrialEvaluator(Trial);
            return Trial;
        }

        private int NextSwapGap()
        {
            if (config.MaxTrialsBetweenSwaps <= 0)
            {
                return -1;
            }
            return Random.Range(Mathf.Max(1, config.MinTrialsBetweenSwaps), config.MaxTrialsBetweenSwaps + 1);
        }

        private PolyRulesTaskDatasetItem Generate(ITrialGenerationProperties props)
        {
            var stimulus = RandomShape();
            var rules = new PolyRulesRuleSet();
            var features = new List<int> { 0, 1, 2, 3, 4 }.OrderBy(_ => Random.value).Take(Mathf.Clamp(props.RuleCount, 1, 5)).ToList();
            foreach (int feature in features)
            {
                bool same = Random.value >= props.DifferentRuleChance;
                switch (feature)
                {
                    case 0: rules.Shape = same; break;
                    case 1: rules.Color = same; break;
                    case 2: rules.Texture = same; break;
                    case 3: rules.Size = same; break;
                    default: rules.ChildCount = same; break;
                }
            }

            bool noneFits = Random.value < props.NoCorrectAnswerChance;
            var fitting = MakeAnswer(stimulus, rules, features, breakFeature: -1);
            var breaking = MakeAnswer(stimulus, rules, features, features[Random.Range(0, features.Count)]);
            var other = noneFits ? MakeAnswer(stimulus, rules, features, features[Random.Range(0, features.Count)]) : fitting;
            bool fittingFirst = Random.value < 0.5f;

            bool swap = false;
            if (trialsUntilSwap > 0 && --trialsUntilSwap == 0)
            {
                swap = true;
                trialsUntilSwap = NextSwapGap();
            }

            return new PolyRulesTaskDatasetItem
            {
                Stimulus = stimulus,
                RuleSet = rules,
                Answer1 = fittingFirst ? other : breaking,
                Answer2 = fittingFirst ? breaking : other,
                correctIndex = noneFits ? -1 : (fittingFirst ? 0 : 1),
                swap = swap,
            };
        }

        private static ShapeBuildInstructions RandomShape()
        {
            return new ShapeBuildInstructions
            {
                Shape = RandomEnum<ShapeType>(),
                InnerColor = RandomEnum<ShapeColor>(),
                Texture = RandomEnum<ShapeTexture>(),
                SizeMultiplier = Random.value < 0.5f ? 1f : 1.5f,
                ChildCount = Random.Range(0, 4),
            };
        }

        /// <summary>
        /// A shape that keeps every rule, except breakFeature (if any), which it breaks. Features
        /// outside the rule are random.
        /// </summary>
        private static ShapeBuildInstructions MakeAnswer(ShapeBuildInstructions stimulus, PolyRulesRuleSet rules, List<int> features, int breakFeature)
        {
            var answer = RandomShape();
            foreach (int feature in features)
            {
                bool same = Rule(rules, feature).Value;
                if (feature == breakFeature) same = !same;
                switch (feature)
                {
                    case 0: answer.Shape = same ? stimulus.Shape : Other(stimulus.Shape); break;
                    case 1: answer.InnerColor = same ? stimulus.InnerColor : Other(stimulus.InnerColor); break;
                    case 2: answer.Texture = same ? stimulus.Texture : Other(stimulus.Texture); break;
                    case 3: answer.SizeMultiplier = same ? stimulus.SizeMultiplier : (stimulus.SizeMultiplier > 1f ? 1f : 1.5f); break;
                    default: answer.ChildCount = same ? stimulus.ChildCount : (stimulus.ChildCount + 1 + Random.Range(0, 3)) % 4; break;
                }
            }
            return answer;
        }

        private static bool? Rule(PolyRulesRuleSet rules, int feature)
        {
            switch (feature)
            {
                case 0: return rules.Shape;
                case 1: return rules.Color;
                case 2: return rules.Texture;
                case 3: return rules.Size;
                default: return rules.ChildCount;
            }
        }

        private static T RandomEnum<T>() where T : struct, Enum
        {
            var values = (T[])Enum.GetValues(typeof(T));
            return values[Random.Range(0, values.Length)];
        }

        private static T Other<T>(T value) where T : struct, Enum
        {
            var values = ((T[])Enum.GetValues(typeof(T))).Where(v => !v.Equals(value)).ToArray();
            return values[Random.Range(0, values.Length)];
        }
    }

    public class PolyRulesTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public PolyRulesTaskDataset Dataset { get; set; }
    }

    /// <summary>Carries the previous trial's result into UpdateConfiguration.</summary>
    public class PolyRulesTaskItemConfiguratorParams : ITaskItemConfiguratorParams
    {
        public ITaskTrialResult TrialResult { get; private set; }

        public PolyRulesTaskItemConfiguratorParams(ITaskTrialResult trialResult)
        {
            TrialResult = trialResult;
        }
    }

    /// <summary>Draws the next trial from the dataset and keeps what the views show of it.</summary>
    public class PolyRulesTaskItemConfigurator : ITaskItemConfigurator
    {
        public PolyRulesTaskDatasetItem CurrentTrial { get; private set; }
        public PolyRulesTaskViewItemConfig ViewItemConfig { get; private set; }

        private PolyRulesTaskItemConfiguratorConfig config;

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            this.config = config as PolyRulesTaskItemConfiguratorConfig;
            return this;
        }

        public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            CurrentTrial = config.Dataset.NextTrial();
            if (CurrentTrial != null)
            {
                ViewItemConfig = new PolyRulesTaskViewItemConfig
                {
                    Stimulus = CurrentTrial.Stimulus,
                    RuleSet = CurrentTrial.RuleSet,
                    Answer1 = CurrentTrial.Answer1,
                    Answer2 = CurrentTrial.Answer2,
                };
            }
        }
    }

    /// <summary>Running totals of a PolyRules run.</summary>
    public class PolyRulesTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int TotalCorrect { get; set; }
        public int TotalIncorrect { get; set; }
        public int TotalTrials { get; set; }
        public List<double> ReactionTimes { get; } = new List<double>();

        /// <summary>The mean reaction time (ms) of the answered trials; 0 without any.</summary>
        public double CalculateAverageReactionTime() => ReactionTimes.Count > 0 ? ReactionTimes.Average() : 0;
    }

    public class PolyRulesTaskAccumulator : GeneralTaskAccumulator
    {
        private PolyRulesTaskAccumulatorOutput output;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = taskTrialResult as PolyRulesTaskTrialResult;
            if (result == null) return;

            output ??= new PolyRulesTaskAccumulatorOutput();
            output.TotalTrials++;
            if (result.isCorrect) output.TotalCorrect++;
            else output.TotalIncorrect++;
            if (!result.timedOut)
            {
                output.ReactionTimes.Add(result.responseTime - result.responseStartTime);
            }
        }

        /// <summary>Null until the first result.</summary>
        public override ITaskAccumulatorOutput Output() => output;
    }

    /// <summary>What the PolyRules loggers are headed with.</summary>
    public class PolyRulesTaskBuilderConfig : ITaskBuilderConfig
    {
        public IPropertyGroup StageInfo { get; set; }
        public GlobalRuntimeContext ScriptContext { get; set; }
    }

    /// <summary>
    /// One general log for the run ("PolyRulesTrial"), opened on the first entry: a Start event,
    /// one entry per trial with its item and response, aborts, and an End event.
    /// </summary>
    public class PolyRulesTaskTrialLogger : GeneralTaskTrialLogger
    {
        public PolyRulesTaskItemConfigurator ItemConfigurator;

        private readonly PolyRulesTaskBuilderConfig builderConfig;
        private GeneralPartLog trialLog;

        public PolyRulesTaskTrialLogger(PolyRulesTaskBuilderConfig builderConfig)
        {
            this.builderConfig = builderConfig;
        }

        private void Begin()
        {
            trialLog = LogManager.CreateGeneralLog("PolyRulesTrial", builderConfig?.StageInfo?.Serialize(), builderConfig?.ScriptContext?.Serialize());
            trialLog.LogJsonObject(new JsonObject { { "Event", "Start" }, { "Time", Epoch.Time } });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = (PolyRulesTaskTrialResult)taskTrialResult;
            if (trialLog == null) Begin();

            trialLog.LogJsonObject(new JsonObject
            {
                { "Trial", result.trialNumber },
                { "Item", ItemConfigurator?.CurrentTrial?.ToJson() },
                { "Response", result.response },
                { "CorrectResponse", result.correctResponse },
                { "IsCorrect", result.isCorrect },
                { "TimedOut", result.timedOut },
                { "PresentationTime", result.presentationTime },
                { "ReactionTimeMS", result.timedOut ? -1d : result.responseTime - result.responseStartTime },
                { "Time", Epoch.Time },
            });
        }

        public override void AddAbortRequest(AbortRequest request)
        {
            if (trialLog == null) Begin();
            trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Abort" },
                { "Type", request.requestType.ToString() },
                { "Reason", request.reason },
                { "Time", Epoch.Time },
            });
        }

        public void EndTrialLogger()
        {
            if (trialLog == null) Begin();
            trialLog.LogJsonObject(new JsonObject { { "Event", "End" }, { "Time", Epoch.Time } });
        }
    }

    /// <summary>Writes the run's totals to the battery log as one "PolyRules" entry.</summary>
    public class PolyRulesTaskSummaryLogger : GeneralTaskSummaryLogger
    {
        private readonly PolyRulesTaskBuilderConfig builderConfig;
        private readonly double startTime;

        public PolyRulesTaskSummaryLogger(PolyRulesTaskBuilderConfig builderConfig)
        {
            this.builderConfig = builderConfig;
            startTime = Epoch.Time;
        }

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            var output = accumulatorOutput as PolyRulesTaskAccumulatorOutput;
            if (output == null) return;

            LogManager.GetBatteryLog().LogJsonObject("PolyRules", startTime, new JsonObject
            {
                ["TotalTrials"] = output.TotalTrials,
                ["TotalCorrect"] = output.TotalCorrect,
                ["TotalIncorrect"] = output.TotalIncorrect,
                ["AverageReactionTimeMS"] = output.CalculateAverageReactionTime(),
                ["Parameters"] = builderConfig?.ScriptContext?.Serialize(),
            });
        }
    }

    public class PolyRulesTaskFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public PolyRulesTaskTimingConfig TimingConfig { get; private set; }
        public bool IsCorrect { get; private set; }
        public bool TimedOut { get; private set; }

        public PolyRulesTaskFeedbackProperties(PolyRulesTaskTimingConfig timingConfig, bool isCorrect, bool timedOut)
        {
            TimingConfig = timingConfig;
            IsCorrect = isCorrect;
            TimedOut = timedOut;
        }
    }

    /// <summary>One answer slot: its button, its shape and the shape that travels when answers swap.</summary>
    public class PolyRulesTaskResponseItemView : MonoBehaviour
    {
        public Button button;
        public Shape shape;
        public Shape altShape;
        public Transform altShapeContainer;

        public RectTransform rectTransform => transform as RectTransform;
    }

    /// <summary>Scene references of the PolyRules introduction.</summary>
    public class PolyRulesTaskIntroViewElements : MonoBehaviour, ITaskViewElements
    {
    }

    /// <summary>
    /// Shows the correct, incorrect or timed-out feedback object for a while, then hides it.
    /// </summary>
    public class PolyRulesTaskFeedbackAnimator : MonoBehaviour
    {
        public GameObject correctFeedback;
        public GameObject incorrectFeedback;
        public GameObject timedOutFeedback;

        private Coroutine hideRoutine;

        public void ShowFeedback(bool isCorrect, bool timedOut, float duration)
        {
            var shown = timedOut && !isCorrect ? timedOutFeedback : isCorrect ? correctFeedback : incorrectFeedback;
            HideAll();
            if (shown != null) shown.SetActive(true);

            if (hideRoutine != null) StopCoroutine(hideRoutine);
            hideRoutine = StartCoroutine(HideAfter(duration));
        }

        private System.Collections.IEnumerator HideAfter(float duration)
        {
            yield return new WaitForSeconds(duration);
            HideAll();
            hideRoutine = null;
        }

        private void HideAll()
        {
            if (correctFeedback != null) correctFeedback.SetActive(false);
            if (incorrectFeedback != null) incorrectFeedback.SetActive(false);
            if (timedOutFeedback != null) timedOutFeedback.SetActive(false);
        }
    }
}
