using System;
using System.Collections.Generic;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using LightJson;
using PolyRules;
using TaskPattern;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GoNoGo
{
    /// <summary>
    /// The go/no-go stimulus of one trial: a shape that appears at AppearTime (seconds on the task
    /// clock), stays visible for VisibleDuration and accepts a response for ResponseDuration.
    /// IsCorrect marks a go stimulus, one that should be collected.
    /// </summary>
    public class GoNoGoCollectibleStimulus
    {
        public ShapeBuildInstructions ShapeBuildInstructions;
        public float AppearTime;
        public float VisibleDuration;
        public float ResponseDuration;
        public bool IsCorrect;

        public JsonObject ToJson() => new JsonObject
        {
            { "Shape", ShapeBuildInstructions?.ToJson() },
            { "AppearTime", AppearTime },
            { "VisibleDuration", VisibleDuration },
            { "ResponseDuration", ResponseDuration },
            { "IsCorrect", IsCorrect },
        };
    }

    /// <summary>
    /// One navigation stimulus on the task's shared timeline: the directions to answer in order,
    /// when it appears (seconds on the task clock) and how long it accepts answers. Index is its
    /// place in the shared list. Lanes and discriminability drive the gamified runner.
    /// </summary>
    public class GoNoGoNavigationStimulus
    {
        public int Index;
        public List<GoNoGoDirection> Directions = new List<GoNoGoDirection>();
        public float AppearTime;
        public float ResponseDuration;
        public int NumLanes;
        public int StartLane;
        public int EndLane;
        public DiscriminabilityDifficultyLevel Discriminability;

        /// <summary>
        /// The leftmost and rightmost lane of a run with this many lanes. Lanes are numbered from
        /// the middle one, 0: 3 lanes are -1..1, 5 are -2..2, 2 are 0..1.
        /// </summary>
        public static (int, int) CalcLaneBounds(int numLanes)
        {
            int left = -((Math.Max(1, numLanes) - 1) / 2);
            return (left, left + Math.Max(1, numLanes) - 1);
        }

        public JsonObject ToJson() => new JsonObject
        {
            { "Index", Index },
            { "Directions", new JsonArray(Directions.Select(x => new JsonValue(x.ToString()))) },
            { "AppearTime", AppearTime },
            { "ResponseDuration", ResponseDuration },
            { "NumLanes", NumLanes },
            { "StartLane", StartLane },
            { "EndLane", EndLane },
        };
    }

    /// <summary>
    /// One item of a GoNoGo dataset: its collectible, the nav stimuli shared by the whole run, the
    /// properties a go stimulus has, and its place on the task clock (seconds).
    /// </summary>
    public class GoNoGoTaskDatasetItem
    {
        public PolyRulesPropertySet CorrectProperties;
        public GoNoGoCollectibleStimulus CollectibleStimulus;
        public List<GoNoGoNavigationStimulus> SharedNavStimuli = new List<GoNoGoNavigationStimulus>();
        public float StartTime;
        public float Duration;

        /// <summary>
        /// The item for the trial log. The shared nav stimuli are left out unless serializeShared.
        /// </summary>
        public JsonObject ToJson(bool serializeShared = true)
        {
            var json = new JsonObject
            {
                { "StartTime", StartTime },
                { "Duration", Duration },
                { "Collectible", CollectibleStimulus?.ToJson() },
            };
            if (serializeShared)
            {
                json.Add("SharedNavStimuli", new JsonArray(SharedNavStimuli.Select(x => (JsonValue)x.ToJson())));
            }
            return json;
        }
    }

    /// <summary>
    /// One choice of collectible in the trial data: the properties of its shape, whether it is a
    /// go stimulus (unset: it is one when it has the correct properties), the correct properties
    /// while it is shown (unset: the dataset's), and its weight for weighted drawing.
    /// </summary>
    public class GoNoGoTrialDataConfig
    {
        public PolyRulesPropertySet Properties = new PolyRulesPropertySet();
        public bool? isCorrectOverride;
        public PolyRulesPropertySet CorrectProperties;
        public double Weight = 1;
        /// <summary>Timing for the full task; unset timings use the dataset's defaults.</summary>
        public GoNoGoTrialTimingData Timing;

        /// <summary>Set by the loader from the override or from the correct properties.</summary>
        public bool IsCorrect { get; set; }

        public static GoNoGoTrialDataConfig FromJson(JsonObject json, PolyRulesPropertySet datasetCorrectProperties)
        {
            var config = new GoNoGoTrialDataConfig();
            foreach (var (key, value) in json)
            {
                try
                {
                    switch (key)
                    {
                        case "Properties": config.Properties = PolyRulesPropertySet.FromJson(value.AsJsonObject); break;
                        case "IsCorrect": config.isCorrectOverride = value.AsBoolean; break;
                        case "CorrectProperties": config.CorrectProperties = PolyRulesPropertySet.FromJson(value.AsJsonObject); break;
                        case "Weight": config.Weight = value.AsNumber; break;
                        case "Timing": config.Timing = GoNoGoTrialTimingData.FromJson(value.AsJsonObject); break;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            if (config.isCorrectOverride.HasValue)
            {
                config.IsCorrect = config.isCorrectOverride.Value;
            }
            else
            {
                var shape = ShapeBuildInstructions.GenericShape;
                config.Properties.ApplyTo(shape, true);
                config.IsCorrect = (config.CorrectProperties ?? datasetCorrectProperties ?? new PolyRulesPropertySet()).Matches(shape);
            }
            return config;
        }
    }

    /// <summary>
    /// A block of generated trials: numTrials trials drawn by weight from its trialData.
    /// </summary>
    public class GoNoGoGenerateTrialDataConfigBlock
    {
        public int numTrials;
        public List<GoNoGoTrialDataConfig> trialData = new List<GoNoGoTrialDataConfig>();
    }

    public class GoNoGoGenerateTrialDataConfig
    {
        public List<GoNoGoGenerateTrialDataConfigBlock> blocks = new List<GoNoGoGenerateTrialDataConfigBlock>();
    }

    /// <summary>
    /// The trial data JSON of a GoNoGo dataset:
    /// { "defaultShape": {..}, "correctProperties": {..}, "trialData": [..],
    ///   "generateTrialData": { "blocks": [ { "numTrials": n, "trialData": [..] } ] },
    ///   "navTrialData": [ { "Directions": ["Up", ..] } ], "timing": {..} }.
    /// </summary>
    public class GoNoGoTrialStimulusConfigs
    {
        public PolyRulesPropertySet defaultShape = new PolyRulesPropertySet();
        public PolyRulesPropertySet correctProperties = new PolyRulesPropertySet();
        public List<GoNoGoTrialDataConfig> trialData = new List<GoNoGoTrialDataConfig>();
        public GoNoGoGenerateTrialDataConfig generateTrialData;
        public List<GoNoGoNavTrialDataConfig> navTrialData = new List<GoNoGoNavTrialDataConfig>();
        /// <summary>Default timing of a collectible trial in the full task.</summary>
        public GoNoGoTrialTimingData timing = new GoNoGoTrialTimingData
        {
            TrialDuration = 2, AppearTime = 0.5, VisibleDuration = 1, ResponseDuration = 1.5
        };

        public static GoNoGoTrialStimulusConfigs FromJson(JsonObject json)
        {
            var configs = new GoNoGoTrialStimulusConfigs();
            if (json == null) return configs;

            // The correct properties are read first: trial entries without IsCorrect need them.
            configs.correctProperties = PolyRulesPropertySet.FromJson(json["correctProperties"].AsJsonObject);
            if (json["defaultShape"].IsJsonObject)
            {
                configs.defaultShape = PolyRulesPropertySet.FromJson(json["defaultShape"].AsJsonObject);
            }
            if (json["trialData"].IsJsonArray)
            {
                configs.trialData = ReadTrialData(json["trialData"].AsJsonArray, configs.correctProperties);
            }
            if (json["generateTrialData"].IsJsonObject && json["generateTrialData"]["blocks"].IsJsonArray)
            {
                configs.generateTrialData = new GoNoGoGenerateTrialDataConfig();
                foreach (var block in json["generateTrialData"]["blocks"].AsJsonArray)
                {
                    configs.generateTrialData.blocks.Add(new GoNoGoGenerateTrialDataConfigBlock
                    {
                        numTrials = block["numTrials"].IsNumber ? block["numTrials"].AsInteger : 0,
                        trialData = block["trialData"].IsJsonArray
                            ? ReadTrialData(block["trialData"].AsJsonArray, configs.correctProperties)
                            : new List<GoNoGoTrialDataConfig>()
                    });
                }
            }
            if (json["navTrialData"].IsJsonArray)
            {
                configs.navTrialData = json["navTrialData"].AsJsonArray
                    .Where(x => x.IsJsonObject)
                    .Select(x => GoNoGoNavTrialDataConfig.FromJson(x.AsJsonObject))
                    .ToList();
            }
            if (json["timing"].IsJsonObject)
            {
                configs.timing = GoNoGoTrialTimingData.FromJson(json["timing"].AsJsonObject);
            }
            return configs;
        }

        private static List<GoNoGoTrialDataConfig> ReadTrialData(JsonArray array, PolyRulesPropertySet correctProperties)
        {
            return array.Where(x => x.IsJsonObject)
                .Select(x => GoNoGoTrialDataConfig.FromJson(x.AsJsonObject, correctProperties))
                .ToList();
        }
    }

    public class GoNoGoTaskDatasetConfig
    {
        public GoNoGoTaskConfig TaskConfig;
        public GoNoGoTrialStimulusConfigs TrialStimulusConfigs;
    }

    /// <summary>
    /// What the evaluator makes of a trial's responses. The collectible part is set when the
    /// collectible was answered or timed out, the nav part when a nav stimulus was.
    /// </summary>
    public class GoNoGoTaskTrialEvaluatorOutput
    {
        public bool HasCollectibleResponse;
        public bool CollectibleCorrect;
        /// <summary>Whether the collectible was a go stimulus.</summary>
        public bool ShouldCollect;
        public bool HasNavResponse;
        public bool NavCorrect;
    }

    /// <summary>
    /// Scores a trial of the full task. A go stimulus is correct when tapped (a positive response
    /// time), a no-go stimulus when left to time out. A nav response is correct when its
    /// directions are exactly those of the stimulus, in order.
    /// </summary>
    public class GoNoGoTaskTrialEvaluator : ITrialEvaluator
    {
        private readonly GoNoGoTaskDatasetItem trial;

        public GoNoGoTaskTrialEvaluator(GoNoGoTaskDatasetItem trial)
        {
            this.trial = trial;
        }

        public GoNoGoTaskTrialEvaluatorOutput Evaluate(GoNoGoCollectibleResponse collectibleResponse, GoNoGoNavResponse navResponse)
        {
            var output = new GoNoGoTaskTrialEvaluatorOutput
            {
                HasCollectibleResponse = collectibleResponse != null,
                HasNavResponse = navResponse != null,
            };

            if (collectibleResponse != null)
            {
                bool collected = collectibleResponse.ResponseTimeEpoch > 0d;
                output.ShouldCollect = trial.CollectibleStimulus.IsCorrect;
                output.CollectibleCorrect = collected == trial.CollectibleStimulus.IsCorrect;
            }

            if (navResponse != null)
            {
                var stimulus = navResponse.Index >= 0 && navResponse.Index < trial.SharedNavStimuli.Count
                    ? trial.SharedNavStimuli[navResponse.Index]
                    : null;
                output.NavCorrect = stimulus != null && navResponse.Directions != null
                    && navResponse.Directions.SequenceEqual(stimulus.Directions);
            }

            return output;
        }
    }

    /// <summary>
    /// How a simple reaction-time tap is rated: in the window (Correct), after it or never (Late),
    /// or before the early buffer (Invalid, not counted).
    /// </summary>
    public class GoNoGoSimpleRTTaskTrialEvaluatorOutput
    {
        public enum ResponseEvalResult
        {
            Correct,
            Late,
            Invalid,
        }

        public bool HasCollectibleResponse;
        public bool ShouldCollect;
        public double ResponseTimeMS;
        public ResponseEvalResult responseEvalResult;
    }

    /// <summary>
    /// An algorithm whose difficulty maps onto a range of values (a duration or an interval) between
    /// its minimum and maximum difficulty.
    /// </summary>
    public interface IAdaptiveDifficultyAlgorithmWithMaxDifficulty : IAdaptiveDifficultyAlgorithm
    {
    }

    /// <summary>
    /// The response window staircase of the simple reaction-time task. The window in ms is
    /// MaximumResponseWindow - BaseStepFactor * (Difficulty - 1): harder means shorter.
    /// </summary>
    [RALNOFEN.Parameters.PropertyChoiceTitle("GoNoGo Response Window Staircase", "")]
    [RALNOFEN.Parameters.IntFieldDisplay(nameof(MaximumResponseWindow), "Maximum Response Window", 5000, 1, int.MaxValue, "ms")]
    [RALNOFEN.Parameters.IntFieldDisplay(nameof(BaseStepFactor), "Base Step Factor", 10, 1, int.MaxValue, "ms")]
    public class GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm : SimpleStaircaseDifficultyAlgorithm, IAdaptiveDifficultyAlgorithmWithMaxDifficulty
    {
        [RALNOFEN.Parameters.DisplayInputField(nameof(MaximumResponseWindow))]
        public int MaximumResponseWindow { get; set; }

        [RALNOFEN.Parameters.DisplayInputField(nameof(BaseStepFactor))]
        public int BaseStepFactor { get; set; }
    }

    /// <summary>
    /// The trials of one GoNoGo run. The full task draws each collectible from the trial data (by
    /// the task's item selector, by weight in generated blocks, or in order), places it on the
    /// task clock, and grows the shared nav timeline one stimulus ahead, each at the difficulty of
    /// the nav algorithms when it is made. Subclasses generate their own trials.
    /// </summary>
    public class GoNoGoTaskDataset : ITaskDataset
    {
        public GoNoGoTaskTrialEvaluator Evaluator { get; protected set; }
        public GoNoGoTaskDatasetItem Trial { get; protected set; }

        private readonly GoNoGoTaskDatasetConfig datasetConfig;

        /// <summary>How many collectibles GetWeightedRandomTrialFromBlock has drawn.</summary>
        protected int generatedTrialCount;

        private readonly List<GoNoGoTaskDatasetItem> items = new List<GoNoGoTaskDatasetItem>();
        private readonly List<GoNoGoNavigationStimulus> sharedNavStimuli = new List<GoNoGoNavigationStimulus>();
        private int itemIndex = -1;
        private float itemsTotalDuration;
        private ShapeBuildInstructions defaultShape;
        private bool created;

        private GoNoGoTaskConfig TaskConfig => datasetConfig.TaskConfig;
        private GoNoGoTrialStimulusConfigs Data => datasetConfig.TrialStimulusConfigs;

        public GoNoGoTaskDataset(GoNoGoTaskDatasetConfig config)
        {
            datasetConfig = config;
        }

        /// <summary>
        /// Initializes the task's algorithms (restoring their saved states) and item selector and
        /// makes the first item and nav stimulus.
        /// </summary>
        public GoNoGoTaskDataset CreateTrialsForTask()
        {
            if (Data == null)
            {
                Debug.LogError("Cannot create GoNoGo trials with no trial data");
                return this;
            }

            InitializeAlgorithm(TaskConfig.NumLanesAlgorithm, TaskConfig.SerializedNumLanesAlgorithmState);
            InitializeAlgorithm(TaskConfig.NumDirsAlgorithm, TaskConfig.SerializedNumDirsAlgorithmState);
            InitializeAlgorithm(TaskConfig.NavResponseDurationAlgorithm, TaskConfig.SerializedNavResponseDurationAlgorithmState);
            InitializeAlgorithm(TaskConfig.NavIntervalAlgorithm, TaskConfig.SerializedNavIntervalAlgorithmState);
            InitializeAlgorithm(TaskConfig.DiscriminabilityDifficultyAlgorithm, TaskConfig.SerializedDiscriminabilityDifficultyAlgorithmState);
            TaskConfig.ItemSelector?.Initialize();

            defaultShape = ShapeBuildInstructions.GenericShape;
            Data.defaultShape?.ApplyTo(defaultShape, true);

            if (Data.navTrialData.Count > 0 && !TaskConfig.HideNavButtons)
            {
                AddNavStimulus();
            }
            created = true;
            return this;
        }

        /// <summary>
        /// The item for the next trial. The run moves on only after a collectible response (or at
        /// the start); a trial ended by a nav response serves the same item again. Each nav
        /// response feeds the nav algorithms and adds the next nav stimulus. Null when the trial
        /// data is used up (in order, without an item selector).
        /// </summary>
        public virtual GoNoGoTaskDatasetItem NextTrial(GoNoGoTaskTrialResult prevResult)
        {
            if (!created)
            {
                CreateTrialsForTask();
            }

            if (prevResult != null && prevResult.EvaluatorOutput.HasNavResponse)
            {
                SubmitNavResult(prevResult.EvaluatorOutput.NavCorrect);
                if (Data.navTrialData.Count > 0)
                {
                    AddNavStimulus();
                }
            }

            if (prevResult == null || prevResult.EvaluatorOutput.HasCollectibleResponse)
            {
                itemIndex++;
                if (itemIndex >= items.Count && !AddItem())
                {
                    Trial = null;
                    Evaluator = null;
                    return null;
                }
            }

            Trial = items[itemIndex];
            Evaluator = new GoNoGoTaskTrialEvaluator(Trial);
            return Trial;
        }

        protected void InitializeAlgorithm(IAdaptiveDifficultyAlgorithm algorithm, JsonValue savedState)
        {
            if (algorithm == null)
            {
                return;
            }

            // Initialize always runs first; a saved state is applied on top of it.
            algorithm.Initialize();
            if (!savedState.IsNull && algorithm is ISerializableAdaptiveDifficultyAlgorithm serializable)
            {
                serializable.DeserializeState(savedState, true);
            }
        }

        /// <summary>
        /// The block that the next generated trial falls in, counting numTrials per block; -1 once
        /// all blocks are used up.
        /// </summary>
        protected int GetCurrentBlockIndexForGeneratedTrials(List<GoNoGoGenerateTrialDataConfigBlock> blocks)
        {
            int end = 0;
            for (int i = 0; i < blocks.Count; i++)
            {
                end += blocks[i].numTrials;
                if (generatedTrialCount < end)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Draws one entry with probability proportional to its weight.</summary>
        protected GoNoGoTrialDataConfig GetWeightedRandomTrialFromBlock(List<GoNoGoTrialDataConfig> trialData)
        {
            generatedTrialCount++;
            double total = trialData.Sum(x => Math.Max(0, x.Weight));
            if (total <= 0)
            {
                return trialData[Random.Range(0, trialData.Count)];
            }

            double pick = Random.value * total;
            foreach (var entry in trialData)
            {
                pick -= Math.Max(0, entry.Weight);
                if (pick < 0)
                {
                    return entry;
                }
            }
            return trialData[trialData.Count - 1];
        }

        private bool AddItem()
        {
            GoNoGoTrialDataConfig trialConfig;
            var blocks = Data.generateTrialData?.blocks;
            if (blocks != null && blocks.Count > 0)
            {
                int blockIndex = GetCurrentBlockIndexForGeneratedTrials(blocks);
                trialConfig = GetWeightedRandomTrialFromBlock(blocks[blockIndex < 0 ? blocks.Count - 1 : blockIndex].trialData);
            }
            else if (TaskConfig.ItemSelector != null && Data.trialData.Count > 0)
            {
                int index = Mathf.Clamp(TaskConfig.ItemSelector.GetNextItem(), 0, Data.trialData.Count - 1);
                trialConfig = Data.trialData[index];
            }
            else if (items.Count < Data.trialData.Count)
            {
                trialConfig = Data.trialData[items.Count];
            }
            else
            {
                return false;
            }

            var timing = trialConfig.Timing ?? Data.timing;
            var shape = defaultShape.Clone();
            trialConfig.Properties.ApplyTo(shape, true);

            items.Add(new GoNoGoTaskDatasetItem
            {
                CorrectProperties = trialConfig.CorrectProperties ?? Data.correctProperties,
                CollectibleStimulus = new GoNoGoCollectibleStimulus
                {
                    ShapeBuildInstructions = shape,
                    AppearTime = itemsTotalDuration + (float)timing.AppearTime,
                    VisibleDuration = (float)timing.VisibleDuration,
                    ResponseDuration = Mathf.Max((float)timing.ResponseDuration, 0.001f),
                    IsCorrect = trialConfig.IsCorrect,
                },
                SharedNavStimuli = sharedNavStimuli,
                StartTime = itemsTotalDuration,
                Duration = (float)timing.TrialDuration,
            });
            itemsTotalDuration += (float)timing.TrialDuration;
            return true;
        }

        private void SubmitNavResult(bool correct)
        {
            TaskConfig.NumLanesAlgorithm?.SubmitTrialResult(correct);
            TaskConfig.NumDirsAlgorithm?.SubmitTrialResult(correct);
            TaskConfig.NavResponseDurationAlgorithm?.SubmitTrialResult(correct);
            TaskConfig.NavIntervalAlgorithm?.SubmitTrialResult(correct);
            TaskConfig.DiscriminabilityDifficultyAlgorithm?.SubmitTrialResult(correct);
        }

        /// <summary>
        /// Appends the next nav stimulus: its directions from the nav trial data (cut or grown to
        /// the number the directions algorithm asks for), its window and the gap before it from
        /// the duration and interval algorithms (harder is shorter), its lanes from the lanes
        /// algorithm.
        /// </summary>
        private void AddNavStimulus()
        {
            var previous = sharedNavStimuli.Count > 0 ? sharedNavStimuli[sharedNavStimuli.Count - 1] : null;
            var source = Data.navTrialData[sharedNavStimuli.Count % Data.navTrialData.Count].Directions
                ?? new List<GoNoGoDirection>();
            var directions = new List<GoNoGoDirection>(source);

            int numDirs = LevelValue(TaskConfig.NumDirsDifficulties, TaskConfig.NumDirsAlgorithm, directions.Count);
            if (TaskConfig.RandomizeNumDirs)
            {
                int min = LevelValue(TaskConfig.NumDirsDifficultiesMin, TaskConfig.NumDirsAlgorithm, numDirs);
                numDirs = Random.Range(Mathf.Min(min, numDirs), numDirs + 1);
            }
            numDirs = Mathf.Max(1, numDirs);
            while (directions.Count < numDirs)
            {
                directions.Add(NextDirection(directions));
            }
            if (directions.Count > numDirs)
            {
                directions.RemoveRange(numDirs, directions.Count - numDirs);
            }

            float responseDuration = ValueByDifficulty(TaskConfig.NavResponseDurationAlgorithm, TaskConfig.MaxNavResponseDuration, TaskConfig.MinNavResponseDuration);
            float interval = ValueByDifficulty(TaskConfig.NavIntervalAlgorithm, TaskConfig.MaxNavInterval, TaskConfig.MinNavInterval);
            float appear = previous == null
                ? TaskConfig.FirstNavTimeOffset
                : previous.AppearTime + previous.ResponseDuration + interval;

            int numLanes = Mathf.Max(1, LevelValue(TaskConfig.NumLanesDifficulties, TaskConfig.NumLanesAlgorithm, 3));
            var (leftLane, rightLane) = GoNoGoNavigationStimulus.CalcLaneBounds(numLanes);
            int startLane = Mathf.Clamp(previous?.EndLane ?? 0, leftLane, rightLane);
            int move = directions.Count(d => d == GoNoGoDirection.Right) - directions.Count(d => d == GoNoGoDirection.Left);

            sharedNavStimuli.Add(new GoNoGoNavigationStimulus
            {
                Index = sharedNavStimuli.Count,
                Directions = directions,
                AppearTime = appear,
                ResponseDuration = Mathf.Max(responseDuration, 0.001f),
                NumLanes = numLanes,
                StartLane = startLane,
                EndLane = Mathf.Clamp(startLane + move, leftLane, rightLane),
                Discriminability = TaskConfig.DiscriminabilityDifficultyConfig?.GetLevel(TaskConfig.DiscriminabilityDifficultyAlgorithm?.Difficulty ?? 0) ?? default,
            });
        }

        /// <summary>
        /// A direction allowed by the button layout, avoiding the opposite of the last one unless
        /// AllowOppositeNavDirections, and a second up/down unless AllowMultipleUpDown.
        /// </summary>
        private GoNoGoDirection NextDirection(List<GoNoGoDirection> sofar)
        {
            var allowed = GoNoGoDirectionUtils.AllowedDirections(TaskConfig.NavButtonLayout).ToList();
            if (sofar.Count > 0 && !TaskConfig.AllowOppositeNavDirections)
            {
                var opposite = (GoNoGoDirection)(((int)sofar[sofar.Count - 1] + 2) % 4);
                if (allowed.Count > 1) allowed.Remove(opposite);
            }
            if (!TaskConfig.AllowMultipleUpDown && sofar.Any(d => d == GoNoGoDirection.Up || d == GoNoGoDirection.Down))
            {
                var sideways = allowed.Where(d => d == GoNoGoDirection.Left || d == GoNoGoDirection.Right).ToList();
                if (sideways.Count > 0) allowed = sideways;
            }
            return allowed[Random.Range(0, allowed.Count)];
        }

        /// <summary>The entry of the list at the algorithm's difficulty (clamped), or fallback.</summary>
        private static int LevelValue(List<int> values, IAdaptiveDifficultyAlgorithm algorithm, int fallback)
        {
            if (values == null || values.Count == 0 || algorithm == null)
            {
                return fallback;
            }
            return values[Mathf.Clamp(algorithm.Difficulty - algorithm.MinDifficulty, 0, values.Count - 1)];
        }

        /// <summary>
        /// easyValue at the algorithm's minimum difficulty, hardValue at its maximum, linear
        /// between; easyValue without an algorithm.
        /// </summary>
        private static float ValueByDifficulty(IAdaptiveDifficultyAlgorithm algorithm, float easyValue, float hardValue)
        {
            if (algorithm == null || algorithm.MaxDifficulty <= algorithm.MinDifficulty)
            {
                return easyValue;
            }
            float t = (float)(algorithm.Difficulty - algorithm.MinDifficulty) / (algorithm.MaxDifficulty - algorithm.MinDifficulty);
            return Mathf.Lerp(easyValue, hardValue, t);
        }
    }
}
