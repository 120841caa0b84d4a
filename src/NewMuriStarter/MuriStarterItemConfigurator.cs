/*
 * Feeds trial items from a dataset to the task one index at a time. Configure stores the dataset
 * config and creates a single MuriStarterItemConfig that is reused and overwritten on every
 * Update. Update selects the item for the requested index and copies its stimulus, timings and
 * choices into that shared object. StimConfig and ResponseConfig both return that one object.
 */
using TaskPattern;
using UnityEngine;

namespace NewMuriStarter {
    public class MuriStarterItemConfigurator : ITaskItemConfigurator {
        private MuriStarterItemConfiguratorConfig config;
        
        public MuriStarterDatasetItem Trial { get; private set; }
        private MuriStarterItemConfig stim;

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config) {
            this.config = config as MuriStarterItemConfiguratorConfig;

            CreateStimRespItemConfigs();

            return this;
        }

        protected virtual void CreateStimRespItemConfigs() {
            if (stim == null) {
                stim = new MuriStarterItemConfig();
            }
        }

        public virtual void Update(GeneralTaskItemConfiguratorParams configParams) {
            // An out-of-range index clears Trial, which makes HasNoMoreTrials true and leaves the
            // previous stimulus values in place.
            if(!SetTrial(configParams.trialIndex)) {
                return;
            }
            SetStim();
            SetResponses();
        }

        public bool HasNoMoreTrials => (Trial == null);

        public MuriStarterItemConfig StimConfig => stim;
        public MuriStarterItemConfig ResponseConfig => stim;
        public MuriStarterDatasetItem TrialConfig => Trial;

        protected virtual bool SetTrial(int trialIndex) {
            MuriStarterDataset dataset = config.dataset;
            Debug.Log("Response to stim: " + Trial?.correctResponse);
            // Trial is null on the first call, so nothing is submitted before the first trial is
            // set.
            if (Trial?.correctResponse != null) {
                config.dataset.Algorithm.SubmitTrialResult(Trial.correctResponse == 1);
            }
            
            // Valid indices run from 0 to Trials.Count - 1. With five trials, index 5 ends the
            // sequence.
            if(trialIndex < 0 || trialIndex >= dataset.Trials.Count) {
                Trial = null;
                return false;
            }
            Debug.Log("Algorithm difficulty: " + config.dataset.Algorithm.Difficulty);
            Trial = dataset.Trials[trialIndex];

            return true;
        }

        protected virtual void SetStim() {
            // SetTrial must have returned true first, because these lines copy from Trial without
            // a null check.
            stim.stimulus = Trial.stimulus;
            stim.stimDisplayTime = Trial.stimDuration;
            stim.responseTimeOutTime = Trial.responseTimoutTime;
        }

        protected virtual void SetResponses() {
            stim.choiceA = Trial.choiceA;
            stim.choiceB = Trial.choiceB;
        }
    }
}
