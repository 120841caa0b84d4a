/*
 * Feeds the task one dataset item per trial. Configure stores the config and builds Stim from the
 * timing settings and the current trial, which is still null on the first call.
 * UpdateConfiguration then runs once per trial. It records the trial index and asks the dataset
 * for the next item, passing whether the previous answer was correct. It stores that item in both
 * Stim and _trial. When the dataset returns null, Stim becomes null and HasTrial turns false.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace CoreEVT
{   
    public class CoreEVTItemConfigurator : ITaskItemConfigurator
    {
        private CoreEVTItemConfiguratorConfig Config;
        private int trialIndex;
        private CoreEVTDatasetItem _trial;
        
        public CoreEVTDatasetItem Trial => _trial;
        public bool HasTrial => _trial != null;
        public CoreEVTItemConfig Stim { get; protected set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as CoreEVTItemConfiguratorConfig;
            CreateConfigs();
            return this;
        }

        protected virtual void CreateConfigs()
        {
            // Keeps an existing Stim so repeated Configure calls reuse the same object.
            Stim ??= new CoreEVTItemConfig();
            Stim.timingConfig = Config.timingConfig;
            Stim.trialConfig = Trial;
        }

        public virtual void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            // Defaults to true, so the first trial, which has no prior result, is requested as if
            // the previous answer were correct.
            var previousTrialCorrect = true;
            var generalParams = configuratorParams as GeneralTaskItemConfiguratorParams;
            trialIndex = generalParams.trialIndex;
            if (generalParams?.trialResult != null)
            {
                // A timed-out trial passes whatever isCorrect holds; no separate timeout check is
                // made here.
                previousTrialCorrect = (generalParams.trialResult as CoreEVTTaskTrialResult).isCorrect;
            }
            
            var nextTrial = NextTrial(previousTrialCorrect);
            SetStim(nextTrial);
            _trial = nextTrial;
            SetResponses();
        }

        protected CoreEVTDatasetItem NextTrial(bool previousTrialCorrect)
        {
            // The dataset's base NextTrial returns an object that is cast here; anything that is
            // not a CoreEVTDatasetItem becomes null.
            return Config.dataset.NextTrial(previousTrialCorrect) as CoreEVTDatasetItem;
        }

        protected virtual void SetStim(CoreEVTDatasetItem nextTrial)
        {
            if (nextTrial == null)
            {
                // A null Stim marks that the dataset had no further item.
                Stim = null;
                return;
            }
            Stim.trialConfig = nextTrial;
        }

        protected virtual void SetResponses()
        {
        }
        
        // For stopping task
        public int GetTrialIndex()
        {
            return trialIndex;
        }

        public int GetTotalTrials()
        {
            // Taken from the dataset's full trial list, whichever path is used to select trials.
            return Config.dataset.NumTrials;
        }
    }
}
