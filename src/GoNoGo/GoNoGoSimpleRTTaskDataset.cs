/*
 * Generates simple RT trials one at a time and serves them in order. CreateTrials sets up the
 * response-window difficulty algorithm, the item selector and the default shape, then generates
 * the first item. After that, NextTrial advances only when the previous trial had a collectible
 * response, submits the outcome to the difficulty algorithm outside practice, and generates the
 * next item on demand, so its response window reflects the difficulty at that moment. Each item's
 * start time is the sum of all earlier items' durations, and each served item gets a new
 * evaluator.
 */
namespace GoNoGo
{
    using Algorithm.AdaptiveDifficultyAlgorithm;
    using Algorithm.ItemSelector;
    using PolyRules;
    using Stimuli;
    using System.Collections.Generic;
    using UnityEngine;

    public class GoNoGoSimpleRTTaskDataset : GoNoGoTaskDataset
    {
        //========================
        // Exported Variables
        //========================
        public GoNoGoSimpleRTTaskTrialEvaluator Evaluator { get; protected set; }
        /// <summary>
        /// Source of the task config, the task parameters and the trial JSON for every generated
        /// item.
        /// </summary>
        private readonly GoNoGoTaskDatasetConfig config;

        //========================
        // Internals
        //========================
        List<GoNoGoTaskDatasetItem> trials = new List<GoNoGoTaskDatasetItem>();
        /// <summary>
        /// Stays -1 until the first NextTrial moves it to 0.
        /// </summary>
        int _trialIndex = -1;

        IAdaptiveDifficultyAlgorithm responseWindowAlgorithm;
        /// <summary>
        /// Start time, in seconds, of the next item to be generated.
        /// </summary>
        float trialsTotalDuration = 0;
        IItemSelector itemSelector;

        ShapeBuildInstructions defaultShape;

        GoNoGoTaskConfig taskConfig => config.TaskConfig;

        public GoNoGoSimpleRTTaskDataset(GoNoGoTaskDatasetConfig config) : base(config)
        {
            this.config = config;
        }

        protected GoNoGoSimpleRTTaskTrialEvaluator CreateEvaluator(GoNoGoTaskDatasetItem trial)
        {
            return new GoNoGoSimpleRTTaskTrialEvaluator(trial);
        }

        public GoNoGoSimpleRTTaskDataset CreateTrials()
        {
            // Without trial data, the dataset is returned with no trials and no algorithm or
            // selector set up.
            if(config.TrialStimulusConfigs == null)
            {
                Debug.LogError($"Cannot create GoNoGoRT trials with no trial data");
                return this;
            }

            responseWindowAlgorithm = config.TaskConfig.ResponseWindowAlgorithm;

            // In practice, the staircase starts from a difficulty derived from the practice window
            // length; for example, 3000 gives 501 - 300 = 201. NextTrial submits no results during
            // practice, so this class never moves that difficulty.
            if (taskConfig.EnablePractice)
            {
                ((GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm) responseWindowAlgorithm).StartingDifficulty =
                    501 -
                    (((SimpleRTTaskParameters)taskConfig.TaskParameters).PracticeResponseWindowLength / 10);
            }

            // StartingDifficulty has to be set before this call.
            InitializeAlgorithm(responseWindowAlgorithm, taskConfig.ResponseWindowAlgorithmState);

            itemSelector = config.TaskConfig.ItemSelector;

            itemSelector.Initialize();

            defaultShape = ShapeBuildInstructions.GenericShape;
            // JSON defaults are applied onto the generic shape, and every trial clones the result.
            config.TrialStimulusConfigs.defaultShape.ApplyTo(defaultShape, true);

            // Makes sure trials[0] exists for the first NextTrial.
            EnsureEnoughTrials(1);
            return this;
        }

        private void EnsureEnoughTrials(int count)
        {
            while (trials.Count < count)
            {
                GenerateTrial();
            }
        }

        private void GenerateTrial()
        {
            GoNoGoTrialDataConfig trialConfig;

            // Block mode takes precedence over the item selector whenever at least one block is
            // defined.
            if (config.TrialStimulusConfigs.generateTrialData?.blocks != null && config.TrialStimulusConfigs.generateTrialData.blocks.Count > 0)
            {
                List<GoNoGoGenerateTrialDataConfigBlock> blocks = config.TrialStimulusConfigs.generateTrialData.blocks;
                int blockIndex = GetCurrentBlockIndexForGeneratedTrials(blocks);

                if (blockIndex == -1)
                {
                    // Once the current-block lookup returns -1, trials come from the final block.
                    blockIndex = blocks.Count - 1;
                }

                trialConfig = GetWeightedRandomTrialFromBlock(blocks[blockIndex].trialData);
            }
            else
            {
                int selectedItemIdx = itemSelector.GetNextItem();

                if (selectedItemIdx >= config.TrialStimulusConfigs.trialData.Count)
                {
                    Debug.LogError($"Item Selector returned index ({selectedItemIdx}) greater than number of options in JSON ({config.TrialStimulusConfigs.trialData.Count})! Clamping it...");
                    // An index past the end is clamped to the last JSON item.
                    selectedItemIdx = config.TrialStimulusConfigs.trialData.Count - 1;
                }

                trialConfig = config.TrialStimulusConfigs.trialData[selectedItemIdx];
            }

            GoNoGoCollectibleStimulus collectibleStimulus =
                CreateCollectibleStimulusItem(trialConfig, defaultShape, trialsTotalDuration);

            float duration = (float)collectibleStimulus.ResponseDuration;

            // A trial-level CorrectProperties overrides the dataset-level one.
            trials.Add(new GoNoGoTaskDatasetItem {
                CorrectProperties = trialConfig.CorrectProperties ?? config.TrialStimulusConfigs.correctProperties,
                CollectibleStimulus = collectibleStimulus,
                StartTime = trialsTotalDuration,
                Duration = duration
            });

            // Only the response duration is added here. The inter-trial interval appears as the
            // offset of each stimulus's AppearTime from its item's StartTime.
            trialsTotalDuration += duration;
        }

        private GoNoGoCollectibleStimulus CreateCollectibleStimulusItem(
            GoNoGoTrialDataConfig trialDataConfig,
            ShapeBuildInstructions defaultShape,
            float trialStartTime)
        {
            // Cloned so that per-trial properties do not change the shared default shape.
            ShapeBuildInstructions shapeBuildInstructions = defaultShape.Clone();
            trialDataConfig.Properties.ApplyTo(shapeBuildInstructions, true);

            int lateResponseBuffer = ((SimpleRTTaskParameters)taskConfig.TaskParameters).LateResponseBuffer;
            float itiMin = ((SimpleRTTaskParameters)taskConfig.TaskParameters).InterTrialIntervalMinimum;
            float itiMax = ((SimpleRTTaskParameters)taskConfig.TaskParameters).InterTrialIntervalMaximum;

            /// Calculate the ResponseWindow length. <see cref="GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm"/>
            /// maximumResponseWindow - baseStepFactor * (difficulty - 1)
            // Whenever the above formula is modified, this code should also be modified.
            float difficultyThreshold =
                (((GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm)responseWindowAlgorithm).MaximumResponseWindow -
                ((GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm)responseWindowAlgorithm).BaseStepFactor * (responseWindowAlgorithm.Difficulty - 1)) / 1000f;

            // Worked example with a maximum of 2000 ms, a step of 10 and difficulty 51: (2000 - 10
            // × 50) / 1000 = 1.5 s visible. A late buffer of 200 ms then makes the response window
            // 1.7 s.
            float visibleDuration = difficultyThreshold;
            float responseDuration = difficultyThreshold + lateResponseBuffer/1000f;
            // Unity's float Random.Range includes both ends. The bounds are in milliseconds, like
            // the buffers, and are converted to seconds.
            float iti = Random.Range(itiMin, itiMax)/1000f;

            GoNoGoCollectibleStimulus collectibleStimulus = new GoNoGoCollectibleStimulus
            {
                ShapeBuildInstructions = shapeBuildInstructions,
                AppearTime = trialStartTime + iti,
                VisibleDuration = visibleDuration,
                ResponseDuration = Mathf.Max(responseDuration, 0.001f),
                IsCorrect = trialDataConfig.IsCorrect
            };

            return collectibleStimulus;
        }

        public override GoNoGoTaskDatasetItem NextTrial(GoNoGoTaskTrialResult prevResult)
        {
            GoNoGoSimpleRTTaskTrialResult _result = (GoNoGoSimpleRTTaskTrialResult)prevResult;
            // A null previous result (the first call) or one with a collectible response advances
            // the index. Otherwise the same item is served again with a new evaluator.
            if (prevResult == null || _result.EvaluatorOutput.HasCollectibleResponse)
            {
                // Update algorithm
                if (!taskConfig.EnablePractice && prevResult != null && _result.EvaluatorOutput.responseEvalResult != GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Invalid)
                {
                    responseWindowAlgorithm.SubmitTrialResult(prevResult.isCorrect);
                }

                // Advance Trial Index
                _trialIndex++;
                // The item is generated after the algorithm update, so it uses the updated
                // difficulty.
                EnsureEnoughTrials(_trialIndex + 1);
            }
            GoNoGoTaskDatasetItem trial = trials[_trialIndex];
            Trial = trial;
            // A new evaluator on every call, tied to the item being served.
            Evaluator = CreateEvaluator(Trial);

            return Trial;
        }
    }
}
