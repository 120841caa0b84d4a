using System.Collections.Generic;
using EFMatCongruency;
using RALNOFEN.Extensions;
using TaskPattern;
using static EFMatCongruency.EFMatCongruencyDatasetItem;

namespace EFMatCountermanding
{
    /// <summary>One block's trials: an alien kind (Stim) on a side (direction) each.</summary>
    public class EFMatCountermandingDataset : EFMatCongruencyDataset
    {
        public List<EFMatCongruencyDatasetItem> Trials { get; private set; }

        /// <summary>The given number of each alien on each side, in a random order.</summary>
        public EFMatCountermandingDataset CreateTrials(int targetLeft, int targetRight, int nonTargetLeft, int nonTargetRight)
        {
            Trials = new List<EFMatCongruencyDatasetItem>();
            Add(Stim.TargetLeft, targetLeft);
            Add(Stim.TargetRight, targetRight);
            Add(Stim.NonTargetLeft, nonTargetLeft);
            Add(Stim.NonTargetRight, nonTargetRight);
            Trials.Shuffle();
            Count = Trials.Count;
            return this;
        }

        private void Add(Stim stim, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Trials.Add(new EFMatCongruencyDatasetItem
                {
                    stim = stim,
                    direction = stim == Stim.TargetLeft || stim == Stim.NonTargetLeft ? Direction.Left : Direction.Right,
                    trialType = stim == Stim.TargetLeft || stim == Stim.TargetRight ? TrialType.Congruent : TrialType.Incongruent,
                });
            }
        }
    }

    /// <summary>
    /// What the data source builds from: the stages of the run and how many of each alien on each
    /// side a block shows.
    /// </summary>
    public class EFMatCountermandingDataSourceConfig : EFMatCongruencyDataSourceConfig
    {
        public bool taskOnly;
        public bool enableTargetPractice;
        public bool enableTargetRemedial;
        public bool enableTargetAssessment;
        public bool enableNonTargetPractice;
        public bool enableNonTargetRemedial;
        public bool enableNonTargetAssessment;
        public bool enableMixedPractice;
        public bool enableMixedRemedial;
        /// <summary>Per side, in the target and non-target practice and remedial blocks.</summary>
        public int numPracticeRoundsEachSide;
        /// <summary>Per side, in the target and non-target assessments.</summary>
        public int numTrainingRoundsEachSide;
        public int numMixedPracticeLeftTargetRounds;
        public int numMixedPracticeRightTargetRounds;
        public int numMixedPracticeLeftNonTargetRounds;
        public int numMixedPracticeRightNonTargetRounds;
        public int numMixedLeftTargetRounds;
        public int numMixedRightTargetRounds;
        public int numMixedLeftNonTargetRounds;
        public int numMixedRightNonTargetRounds;
    }

    /// <summary>
    /// Serves the nine blocks by key: mixed, target and nontarget, each as practice, remedial and
    /// assessment ("targetpractice", "mixedassessment" ...). Every block is built, whichever
    /// stages run, so that any task-only type finds its block.
    /// </summary>
    public class EFMatCountermandingDataSource : EFMatCongruencyDataSource
    {
        private EFMatCountermandingDataSourceConfig _config => Config as EFMatCountermandingDataSourceConfig;
        private Dictionary<string, EFMatCongruencyDataset> _datasets;

        protected override void CreateDataSets()
        {
            _datasets = new Dictionary<string, EFMatCongruencyDataset>();
            int practice = _config.numPracticeRoundsEachSide;
            int assessment = _config.numTrainingRoundsEachSide;
            foreach (string phase in new[] { "practice", "remedial" })
            {
                _datasets.Add("target" + phase, new EFMatCountermandingDataset().CreateTrials(practice, practice, 0, 0));
                _datasets.Add("nontarget" + phase, new EFMatCountermandingDataset().CreateTrials(0, 0, practice, practice));
                _datasets.Add("mixed" + phase, new EFMatCountermandingDataset().CreateTrials(
                    _config.numMixedPracticeLeftTargetRounds, _config.numMixedPracticeRightTargetRounds,
                    _config.numMixedPracticeLeftNonTargetRounds, _config.numMixedPracticeRightNonTargetRounds));
            }
            _datasets.Add("targetassessment", new EFMatCountermandingDataset().CreateTrials(assessment, assessment, 0, 0));
            _datasets.Add("nontargetassessment", new EFMatCountermandingDataset().CreateTrials(0, 0, assessment, assessment));
            _datasets.Add("mixedassessment", new EFMatCountermandingDataset().CreateTrials(
                _config.numMixedLeftTargetRounds, _config.numMixedRightTargetRounds,
                _config.numMixedLeftNonTargetRounds, _config.numMixedRightNonTargetRounds));
        }

        /// <summary>An unknown key throws KeyNotFoundException.</summary>
        public override EFMatCongruencyDataset DatasetWithKey(string key)
        {
            return _datasets[key];
        }
    }

    /// <summary>
    /// Takes the current trial's alien from the block and tells which side is right: the alien's
    /// side for a yellow (target) alien, the other side for a blue (non-target) one.
    /// </summary>
    public class EFMatCountermandingItemConfigurator : EFMatCongruencyItemConfigurator
    {
        public override void UpdateConfiguration()
        {
            _trial = (Config.dataset as EFMatCountermandingDataset).Trials[trialIndex];
        }

        public static bool IsTarget(EFMatCongruencyDatasetItem item)
        {
            return item.stim == Stim.TargetLeft || item.stim == Stim.TargetRight;
        }

        public Direction CorrectResponse()
        {
            if (IsTarget(_trial)) return _trial.direction;
            return _trial.direction == Direction.Left ? Direction.Right : Direction.Left;
        }
    }
}
