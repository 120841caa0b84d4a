using System.Collections.Generic;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;

namespace Lameback
{
    /// <summary>
    /// What a trial is, by the item n back: a Target repeats it (a match), a Lure repeats the item
    /// one nearer or one further back but not it, a NonTarget repeats neither.
    /// </summary>
    public enum StimulusType
    {
        Target = 0,
        Lure,
        NonTarget,
        MAX
    }

    public enum AlgorithmType
    {
        NearTransfer
    }

    /// <summary>One trial of a block: the index of its stimulus and what it is by the item n back.</summary>
    public class NBackTrial
    {
        public int stimulusIndex;
        public StimulusType type;
    }

    /// <summary>
    /// The n-back's blocks: builds each block's trial sequence at the current level, tallies its
    /// answers, and moves the level when the block ends, as the subclass's rules say.
    /// </summary>
    public abstract class AlgorithmBase
    {
        public int CurrentLevel { get; protected set; }
        public int HighestLevel { get; protected set; }
        /// <summary>Blocks begun so far; 1 during the first.</summary>
        public int BlockCounter { get; protected set; }

        // The current block's tallies: hits (matches pressed), misses (matches let pass), false
        // alarms (presses on no match) and correct rejections.
        public int BlockTrials { get; private set; }
        public int BlockHits { get; private set; }
        public int BlockMisses { get; private set; }
        public int BlockFalseAlarms { get; private set; }
        public int BlockCorrectRejections { get; private set; }

        protected AlgorithmBase(int startLevel)
        {
            CurrentLevel = HighestLevel = startLevel;
        }

        /// <summary>How many trials the next block has.</summary>
        protected abstract int BlockLength();

        /// <summary>Moves the level (or ends the session) once a block is over.</summary>
        public abstract void EndBlock();

        /// <summary>Begins the next block at the current level over stimulusCount stimuli.</summary>
        public virtual List<NBackTrial> NextBlock(int stimulusCount)
        {
            BlockCounter++;
            BlockTrials = BlockHits = BlockMisses = BlockFalseAlarms = BlockCorrectRejections = 0;
            return GenerateSequence(CurrentLevel, BlockLength(), stimulusCount);
        }

        /// <summary>Tallies a trial; a press is right on a Target only. Returns whether it was right.</summary>
        public bool AddResult(StimulusType type, bool pressed)
        {
            BlockTrials++;
            if (type == StimulusType.Target)
            {
                if (pressed) BlockHits++; else BlockMisses++;
                return pressed;
            }
            if (pressed) BlockFalseAlarms++; else BlockCorrectRejections++;
            return !pressed;
        }

        /// <summary>
        /// A sequence of length trials at level n: a third of the trials after the first n are
        /// Targets and a sixth Lures, in random order; the first n can't match anything.
        /// </summary>
        public static List<NBackTrial> GenerateSequence(int n, int length, int stimulusCount)
        {
            var types = new List<StimulusType>();
            int open = Mathf.Max(0, length - n);
            for (int i = 0; i < open; i++)
            {
                types.Add(i < open / 3 ? StimulusType.Target : i < open / 3 + open / 6 ? StimulusType.Lure : StimulusType.NonTarget);
            }
            for (int i = types.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                var swap = types[i]; types[i] = types[j]; types[j] = swap;
            }

            var trials = new List<NBackTrial>();
            for (int i = 0; i < length; i++)
            {
                var type = i < n ? StimulusType.NonTarget : types[i - n];
                int back = i >= n ? trials[i - n].stimulusIndex : -1;
                var lures = new List<int>();
                if (i >= n && n > 1) lures.Add(trials[i - n + 1].stimulusIndex);
                if (i >= n + 1) lures.Add(trials[i - n - 1].stimulusIndex);
                lures.RemoveAll(x => x == back);

                int index;
                if (type == StimulusType.Target)
                {
                    index = back;
                }
                else if (type == StimulusType.Lure && lures.Count > 0)
                {
                    index = lures[Random.Range(0, lures.Count)];
                }
                else
                {
                    type = i < n ? type : StimulusType.NonTarget;
                    var others = new List<int>();
                    for (int s = 0; s < stimulusCount; s++)
                    {
                        if (s != back && !lures.Contains(s)) others.Add(s);
                    }
                    if (others.Count == 0)
                    {
                        for (int s = 0; s < stimulusCount; s++) if (s != back) others.Add(s);
                    }
                    index = others[Random.Range(0, others.Count)];
                }
                trials.Add(new NBackTrial { stimulusIndex = index, type = type });
            }
            return trials;
        }
    }

    /// <summary>
    /// The near-transfer test: a practice block (the tutorial, PracticeTrialBatchSize trials at
    /// MinNLevel, not scored for the level), then blocks of TrialPerLevelAmount trials. A block
    /// with fewer errors (misses and false alarms) than ThresholdToAdvance moves the level up, one
    /// with more than ProgressCutoff moves it down (not below MinNLevel). The test is done when a
    /// block passes at MaxNLevel or BlockProgressCutoff blocks in a row did not move the level up.
    /// </summary>
    public class AlgorithmNearTransfer : AlgorithmBase
    {
        private readonly int thresholdToAdvance;
        private readonly int progressCutoff;
        private readonly int blockProgressCutoff;
        private readonly int minNLevel;
        private readonly int maxNLevel;
        private readonly int trialPerLevelAmount;
        private readonly int practiceTrialBatchSize;
        private int blocksWithoutProgress;
        private double blockStartTime;

        public NearTransferSet StimulusSet { get; private set; }
        /// <summary>True from the start through the practice block, until the next block begins.</summary>
        public bool TutorialMode { get; private set; }
        public bool NearTransferDone { get; private set; }

        public AlgorithmNearTransfer(NearTransferSet stimulusSet, int thresholdToAdvance, int progressCutoff,
            int blockProgressCutoff, int minNLevel, int maxNLevel, int trialPerLevelAmount, int practiceTrialBatchSize,
            NBackStageInfo stageInfo, GlobalRuntimeContext scriptContext) : base(Mathf.Max(1, minNLevel))
        {
            StimulusSet = stimulusSet;
            this.thresholdToAdvance = thresholdToAdvance;
            this.progressCutoff = progressCutoff;
            this.blockProgressCutoff = blockProgressCutoff;
            this.minNLevel = Mathf.Max(1, minNLevel);
            this.maxNLevel = Mathf.Max(this.minNLevel, maxNLevel);
            this.trialPerLevelAmount = trialPerLevelAmount;
            this.practiceTrialBatchSize = practiceTrialBatchSize;
            TutorialMode = practiceTrialBatchSize > 0;
        }

        protected override int BlockLength()
        {
            return TutorialMode ? practiceTrialBatchSize : trialPerLevelAmount;
        }

        public override List<NBackTrial> NextBlock(int stimulusCount)
        {
            if (BlockCounter > 0) TutorialMode = false;
            blockStartTime = RALNOFEN.Utility.Epoch.Time;
            return base.NextBlock(stimulusCount);
        }

        public override void EndBlock()
        {
            if (TutorialMode) return;

            int errors = BlockMisses + BlockFalseAlarms;
            if (errors < thresholdToAdvance)
            {
                if (CurrentLevel >= maxNLevel)
                {
                    NearTransferDone = true;
                    return;
                }
                CurrentLevel++;
                HighestLevel = Mathf.Max(HighestLevel, CurrentLevel);
                blocksWithoutProgress = 0;
                return;
            }
            if (errors > progressCutoff)
            {
                CurrentLevel = Mathf.Max(minNLevel, CurrentLevel - 1);
            }
            blocksWithoutProgress++;
            NearTransferDone = blocksWithoutProgress >= blockProgressCutoff;
        }

        /// <summary>
        /// Writes the block's tallies to the battery log ("NearTransfer") and publishes them as the
        /// stage's outputs.
        /// </summary>
        public void LogBlockSummaryNBack(NBackStageInfo stageInfo, GlobalRuntimeContext scriptContext)
        {
            LogManager.GetBatteryLog().LogJsonObject("NearTransfer", blockStartTime, new JsonObject
            {
                ["Block"] = BlockCounter,
                ["Practice"] = TutorialMode,
                ["Trials"] = BlockTrials,
                ["Hits"] = BlockHits,
                ["Misses"] = BlockMisses,
                ["FalseAlarms"] = BlockFalseAlarms,
                ["CorrectRejections"] = BlockCorrectRejections,
                ["EndingLevel"] = CurrentLevel,
                ["HighestLevel"] = HighestLevel,
                ["Done"] = NearTransferDone,
            });
            stageInfo.NotifyStats(BlockCounter, CurrentLevel, HighestLevel, BlockTrials, BlockHits, BlockMisses, BlockFalseAlarms);
            stageInfo.PopulateScriptContextOutputs(scriptContext);
        }
    }
}
