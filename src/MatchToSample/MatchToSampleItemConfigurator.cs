/*
 * Picks each next trial from the dataset and keeps the item config that views build from.
 * Configure stores the settings and fills Stim with timing, volume and the current trial, which is
 * null at that point. UpdateConfiguration then takes the previous trial's correctness, asks the
 * dataset for the next trial, writes it into Stim and remembers it. Configure must therefore run
 * before UpdateConfiguration. When the dataset returns null, Stim becomes null and HasTrial
 * becomes false.
 */
using UnityEngine;
using TaskPattern;

namespace MatchToSample
{
    public class MatchToSampleItemConfig
    {
        // This is what the core housing and views will get as a configuration to instansiate themselves
        public MatchToSampleDatasetItem trialConfig;
        public MatchToSampleTimingConfig timingConfig;
        public float masterVolume;
    }
    public class MatchToSampleItemConfigurator : TaskPattern.ITaskItemConfigurator
    {
        MatchToSampleItemConfiguratorConfig Config;
        /// <summary>
        /// This is copied from the update params on every UpdateConfiguration; the trial logger
        /// reads it back.
        /// </summary>
        int trialIndex = 0;
        MatchToSampleDatasetItem _trial;

        public int TrialIndex { get => trialIndex; }
        public MatchToSampleDatasetItem Trial { get => _trial; }
        /// <summary>
        /// False before the first update and after the dataset returns no trial.
        /// </summary>
        public bool HasTrial => _trial != null;
        public MatchToSampleItemConfig Stim { get; protected set; }

        public virtual TaskPattern.ITaskItemConfigurator Configure(TaskPattern.ITaskItemConfiguratorConfig config)
        {

            // A soft cast: settings of another type leave Config null, and CreateConfigs then
            // throws.
            Config = config as MatchToSampleItemConfiguratorConfig;

            CreateConfigs();
            return this;
        }
        protected virtual void CreateConfigs()
        {
            // The existing Stim is reused, so anyone holding a reference sees later trial updates.
            if (Stim == null)
                Stim = new MatchToSampleItemConfig();

            Stim.timingConfig = Config.timingConfig;
            Stim.trialConfig = Trial;
            Stim.masterVolume = Config.masterVolume;
        }
        public virtual void UpdateConfiguration(TaskPattern.ITaskItemConfiguratorParams configuratorParams)
        {
            // Defaults to true, so with no prior result the dataset is asked as if the last trial
            // was correct.
            bool previousTrialCorrect = true;
            // null check is for practice
            var generalTaskItemConfiguratorParams = configuratorParams as GeneralTaskItemConfiguratorParams;
            trialIndex = generalTaskItemConfiguratorParams.trialIndex;
            if (generalTaskItemConfiguratorParams?.trialResult != null)
            {
                var taskResult = generalTaskItemConfiguratorParams.trialResult as MatchToSampleTaskTrialResult;
                previousTrialCorrect = taskResult.isCorrect;
            }

            // The adaptive choice of trial is entirely up to the dataset, based on this one flag.
            var nextTrial = NextTrial(previousTrialCorrect);

            SetStim(nextTrial);

            _trial = nextTrial;

            // An empty hook that subclasses can override to set up response choices after the
            // trial is chosen.
            SetResponses();
        }
        protected MatchToSampleDatasetItem NextTrial(bool previousTrialCorrect)
        {
            return Config.dataset.NextTrial(previousTrialCorrect);
        }

        protected virtual void SetStim(MatchToSampleDatasetItem nextTrial)
        {
            if (nextTrial == null)
            {
                // Clearing Stim here tells readers of Stim or HasTrial that there is no further
                // trial.
                Stim = null;
                return;
            }
            Stim.trialConfig = nextTrial;
        }

        protected virtual void SetResponses()
        {

        }
    }
}
