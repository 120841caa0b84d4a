using System.Collections.Generic;
using EFMatCongruency;
using TaskPattern;

namespace EFMatCorsiDistractor
{
    /// <summary>
    /// The distractor trials between Corsi items: a picture pointing left (image set A) or right
    /// (set B), answered with the left or right button.
    /// </summary>
    public class EFMatCorsiDistractorDataset : EFMatCongruencyDataset
    {
        public List<EFMatCongruencyDatasetItem> Trials { get; protected set; } = new List<EFMatCongruencyDatasetItem>();
        public EFMatCorsiDistractorEvaluator Evaluator { get; protected set; }

        public void SetTrials(List<EFMatCongruencyDatasetItem> trials)
        {
            Trials = trials ?? new List<EFMatCongruencyDatasetItem>();
            Count = Trials.Count;
        }

        /// <summary>The trial at index, or null past the end.</summary>
        public EFMatCongruencyDatasetItem SelectTrial(int index)
        {
            if (index < 0 || index >= Count) return null;

            var trial = Trials[index];
            Evaluator = new EFMatCorsiDistractorEvaluator(trial.direction);
            return trial;
        }
    }

    /// <summary>A distractor answer is correct when it names the side the picture points to.</summary>
    public class EFMatCorsiDistractorEvaluator : ITrialEvaluator
    {
        private readonly EFMatCongruencyDatasetItem.Direction _direction;

        public EFMatCorsiDistractorEvaluator(EFMatCongruencyDatasetItem.Direction direction)
        {
            _direction = direction;
        }

        public bool Evaluate(EFMatCongruencyDatasetItem.Direction response)
        {
            return response == _direction;
        }
    }

    /// <summary>
    /// Makes the trial at the params' trial index current: the stimulus shows image set A for a
    /// left trial and set B for a right one; response A is always set A (left), B set B (right).
    /// StimConfig is null when the dataset has no trial at that index.
    /// </summary>
    public class EFMatCorsiDistractorItemConfigurator : EFMatCongruencyItemConfigurator
    {
        public EFMatCongruencyItemConfig StimConfig { get; protected set; }
        public EFMatCongruencyItemConfig ResponseAConfig { get; protected set; }
        public EFMatCongruencyItemConfig ResponseBConfig { get; protected set; }

        public virtual void UpdateConfiguration(GeneralTaskItemConfiguratorParams configuratorParams)
        {
            trialIndex = configuratorParams.trialIndex;
            _trial = (Config?.dataset as EFMatCorsiDistractorDataset)?.SelectTrial(trialIndex);
            if (_trial == null)
            {
                StimConfig = null;
                return;
            }

            StimConfig = new EFMatCongruencyItemConfig { useImagesA = _trial.direction == EFMatCongruencyDatasetItem.Direction.Left };
            ResponseAConfig = new EFMatCongruencyItemConfig { useImagesA = true };
            ResponseBConfig = new EFMatCongruencyItemConfig { useImagesA = false };
        }
    }
}
