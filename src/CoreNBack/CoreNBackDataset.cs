using System;
using System.Collections.Generic;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using LightJson;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace CoreNBack
{
    /// <summary>What a picture is to the one shown n places before it.</summary>
    public enum CoreNBackTrialType
    {
        NonTarget,
        /// <summary>The same picture as n back: the one to press for.</summary>
        Target,
        /// <summary>Not the picture n back, but the one a place nearer or further back.</summary>
        Lure
    }

    /// <summary>
    /// One block: its n-back level and the pictures (indices into the stimulus set) in the order
    /// shown, each with its trial type.
    /// </summary>
    public class CoreNBackDatasetItem
    {
        public enum StimType
        {
            Animals,
            Veggies,
            Vehicles,
            Circles
        }

        public int nBack;
        public StimType stimType;
        public int[] stimuli;
        public CoreNBackTrialType[] trialTypes;

        public CoreNBackDatasetItem(int nBack, StimType stimType, int[] stimuli)
        {
            this.nBack = nBack;
            this.stimType = stimType;
            this.stimuli = stimuli;
            trialTypes = stimuli.Select((s, i) => TypeAt(stimuli, i, nBack)).ToArray();
        }

        public static CoreNBackTrialType TypeAt(int[] stimuli, int i, int nBack)
        {
            if (i - nBack >= 0 && stimuli[i] == stimuli[i - nBack]) return CoreNBackTrialType.Target;
            bool nearer = nBack > 1 && i - nBack + 1 >= 0 && stimuli[i] == stimuli[i - nBack + 1];
            bool further = i - nBack - 1 >= 0 && stimuli[i] == stimuli[i - nBack - 1];
            return nearer || further ? CoreNBackTrialType.Lure : CoreNBackTrialType.NonTarget;
        }
    }

    /// <summary>
    /// Holds the "practice", "remedial", "tutorial" and "assessment" datasets the builders look
    /// up, and the stimulus set of the stage's picture type.
    /// </summary>
    public class CoreNBackDataSource : ITaskDataSource
    {
        private CoreNBackDataSourceConfig _config;
        private Dictionary<string, CoreNBackDataset> _datasets;

        public CoreNBackStimulusSet StimulusSet => _config.stimulusSet;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as CoreNBackDataSourceConfig;
            _datasets = new Dictionary<string, CoreNBackDataset>
            {
                { "practice", new CoreNBackDataset(_config).CreateFixedBlock(_config.fixedPracticeTrials) },
                { "remedial", new CoreNBackDataset(_config).CreateFixedBlock(_config.fixedRemedialTrials) },
                { "tutorial", new CoreNBackDataset(_config).CreateFixedBlock(_config.fixedTutorialTrials) },
                { "assessment", new CoreNBackDataset(_config, _config.savedAlgorithmState) }
            };
        }

        /// <summary>An unknown key logs an error and returns null.</summary>
        public virtual CoreNBackDataset DatasetWithKey(string key)
        {
            if (!_datasets.ContainsKey(key))
            {
                Debug.LogError("[CoreNBackDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return _datasets[key];
        }
    }

    public class CoreNBackDataSourceConfig : ITaskDataSourceConfig
    {
        public CoreNBackStimulusSet stimulusSet;
        public CoreNBackDatasetItem.StimType stimType;
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public JsonValue savedAlgorithmState;
        public int numTrials;
        public int numTargets;
        public int numLures;
        public int numItemsInStimSet;
        public string fixedPracticeTrials;
        public string fixedRemedialTrials;
        public string fixedTutorialTrials;
    }

    /// <summary>
    /// The blocks of one phase. The assessment draws a block at each level the difficulty
    /// algorithm gives; practice, remedial and the tutorial run one block at the algorithm's
    /// starting level, of the fixed pictures when given.
    /// </summary>
    public class CoreNBackDataset : DifficultyAlgorithmControlledDataset<CoreNBackDatasetItem>
    {
        private readonly CoreNBackDataSourceConfig _config;

        public CoreNBackDataset(CoreNBackDataSourceConfig config, JsonValue serializedState = default)
            : base(config.difficultyAlgorithm, null, serializedState)
        {
            _config = config;
        }

        /// <summary>Comma-separated picture indices; an empty list draws the block.</summary>
        public CoreNBackDataset CreateFixedBlock(string stimuli)
        {
            _config.difficultyAlgorithm.Initialize();
            int level = Math.Max(1, _config.difficultyAlgorithm.Difficulty);
            int[] fixedStimuli = (stimuli ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            _customTrials = new Queue<CoreNBackDatasetItem>();
            _customTrials.Enqueue(fixedStimuli.Length > 0
                ? new CoreNBackDatasetItem(level, _config.stimType, fixedStimuli)
                : GenerateNextTrial(level));
            return this;
        }

        /// <summary>
        /// A lure may not be placeable where the pictures before it leave none to repeat, so a
        /// block is drawn again (a bounded number of times) until it holds all the lures asked.
        /// </summary>
        protected override CoreNBackDatasetItem GenerateNextTrial(int difficultyLevel)
        {
            CoreNBackDatasetItem best = null;
            for (int attempt = 0; attempt < 50; attempt++)
            {
                CoreNBackDatasetItem block = DrawBlock(Math.Max(1, difficultyLevel));
                int lures = block.trialTypes.Count(x => x == CoreNBackTrialType.Lure);
                if (best == null || lures > best.trialTypes.Count(x => x == CoreNBackTrialType.Lure)) best = block;
                if (lures >= _config.numLures) break;
            }
            return best;
        }

        /// <summary>
        /// Places the targets and lures at random among the positions that can hold them, then
        /// fills each position in turn so that it is what it was chosen to be.
        /// </summary>
        private CoreNBackDatasetItem DrawBlock(int n)
        {
            int count = Math.Max(1, _config.numTrials);
            int items = Math.Max(3, _config.numItemsInStimSet);
            var types = new CoreNBackTrialType[count];
            List<int> open = Enumerable.Range(n, Math.Max(0, count - n)).OrderBy(x => UnityEngine.Random.value).ToList();
            foreach (int i in open.Take(_config.numTargets)) types[i] = CoreNBackTrialType.Target;
            // At 1-back a lure repeats the picture two back, which only differs from the one back
            // when that one is no target.
            foreach (int i in open.Skip(_config.numTargets).Where(i => n > 1 || (i >= 2 && types[i - 1] != CoreNBackTrialType.Target)).Take(_config.numLures))
                types[i] = CoreNBackTrialType.Lure;

            var stimuli = new int[count];
            for (int i = 0; i < count; i++)
            {
                int? back = i - n >= 0 ? stimuli[i - n] : (int?)null;
                var near = new List<int>();
                if (n > 1 && i - n + 1 >= 0) near.Add(stimuli[i - n + 1]);
                if (i - n - 1 >= 0) near.Add(stimuli[i - n - 1]);
                List<int> lures = near.Where(x => x != back).ToList();

                if (types[i] == CoreNBackTrialType.Target && back.HasValue)
                    stimuli[i] = back.Value;
                else if (types[i] == CoreNBackTrialType.Lure && lures.Count > 0)
                    stimuli[i] = lures[UnityEngine.Random.Range(0, lures.Count)];
                else
                {
                    List<int> others = Enumerable.Range(0, items).Where(x => x != back && !near.Contains(x)).ToList();
                    stimuli[i] = others[UnityEngine.Random.Range(0, others.Count)];
                }
            }
            return new CoreNBackDatasetItem(n, _config.stimType, stimuli);
        }
    }

    /// <summary>The stimulus set's pictures (and sounds) of one picture type, by index.</summary>
    [CreateAssetMenu(fileName = "CoreNBack", menuName = "Assessment Assets/CoreNBack/CoreNBack Stimulus Set", order = 1)]
    public class CoreNBackStimulusSet : ScriptableObject
    {
        public string key;
        public CoreNBackDatasetItem.StimType stimType;
        public Sprite[] sprites;
        public AudioClip[] audioClips;

        public Sprite GetSprite(int index) => sprites != null && index >= 0 && index < sprites.Length ? sprites[index] : null;

        public AudioClip GetAudioClip(int index) => audioClips != null && index >= 0 && index < audioClips.Length ? audioClips[index] : null;
    }

    /// <summary>The picture of one trial and where it stands in its block.</summary>
    public class CoreNBackItemConfig
    {
        public int blockIndex;
        public int trialInBlock;
        public int nBack;
        public CoreNBackDatasetItem.StimType stimType;
        public int stimulus;
        public CoreNBackTrialType trialType;
    }

    public class CoreNBackItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public CoreNBackDataset dataset;
        public INBackDifficultyChangeProperties difficultyChangeProperties;
    }

    /// <summary>
    /// Walks through each block's pictures; at the end of a block it tells the dataset whether the
    /// block passed and takes the next block (none ends the phase).
    /// </summary>
    public class CoreNBackItemConfigurator : ITaskItemConfigurator
    {
        private CoreNBackItemConfiguratorConfig Config;
        private int blockCorrect;
        private int blockIndex = -1;
        private int index;

        public CoreNBackDatasetItem Block { get; private set; }
        public CoreNBackItemConfig Stim { get; private set; }

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as CoreNBackItemConfiguratorConfig;
            return this;
        }

        public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            var p = configuratorParams as GeneralTaskItemConfiguratorParams;
            if (p?.trialResult != null)
            {
                if (((CoreNBackTaskTrialResult)p.trialResult).isCorrect) blockCorrect++;
                index++;
            }

            if (Block == null || index >= Block.stimuli.Length)
            {
                bool passed = Block == null || Config.difficultyChangeProperties == null
                    ? Block == null || blockCorrect == Block.stimuli.Length
                    : Config.difficultyChangeProperties.BlockPassed(blockCorrect, Block.stimuli.Length);
                Block = Config.dataset.NextTrial(passed);
                blockIndex++;
                blockCorrect = 0;
                index = 0;
            }

            Stim = Block == null ? null : new CoreNBackItemConfig
            {
                blockIndex = blockIndex,
                trialInBlock = index,
                nBack = Block.nBack,
                stimType = Block.stimType,
                stimulus = Block.stimuli[index],
                trialType = Block.trialTypes[index]
            };
        }
    }
}
