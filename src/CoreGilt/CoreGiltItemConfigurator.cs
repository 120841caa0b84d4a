using System;
using RALNOFEN.Audio;
using RALNOFEN.IO;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using JALVOTIA.Core;
using UnityEngine;
using Random = System.Random;

namespace CoreGilt {
    // Make sure this class is included in the formation provided config in editor
    public class CoreGiltItemConfigurator : TaskPattern.ITaskItemConfigurator {
        /// <summary>
        /// Configure must be given a CoreGiltItemConfiguratorConfig. Any other type leaves Config
        /// null.
        /// </summary>
        private CoreGiltItemConfiguratorConfig Config;
        private int trialIndex = 0;
        private CoreGiltDatasetItem _trial;

        public CoreGiltDatasetItem Trial => _trial;
        public bool HasTrial => _trial != null;

        // Put data ready for the stim to access here
        public CoreGiltItemConfig Stim { get; protected set; }

        public virtual TaskPattern.ITaskItemConfigurator Configure(TaskPattern.ITaskItemConfiguratorConfig config) {
            Config = config as CoreGiltItemConfiguratorConfig;
            CreateConfigs();
            return this;
        }

        // Configurator objects should be created once per task,
        // this is guaranteed there being only one configure call in the flow
        protected virtual void CreateConfigs() {
            // Create all configs here (or only the ones unique to this trial)
            if (Stim == null) {
                Stim = new CoreGiltItemConfig();
            }

            // assign general trial configs here
            Stim.timingConfig = Config.timingConfig;
            // Trial is still null on the first Configure, because _trial is only set in
            // UpdateConfiguration. The stim gets its first trial there.
            Stim.trialConfig = Trial;
        }

        public virtual void UpdateConfiguration(TaskPattern.ITaskItemConfiguratorParams configuratorParams) {
            // With no previous result (the first trial), the dataset is asked for the next item as
            // if the last answer was correct.
            bool isCorrect = true;
            TaskPattern.GeneralTaskItemConfiguratorParams p = configuratorParams as TaskPattern.GeneralTaskItemConfiguratorParams;
            trialIndex = p.trialIndex;
            if (p?.trialResult != null) {
                CoreGiltTaskTrialResult trialResult = p.trialResult as CoreGiltTaskTrialResult;
                isCorrect = trialResult.isCorrect;
            }

            // The next trial is drawn first. Then Stim and _trial are both switched to it, so
            // HasTrial and Stim describe the same item.
            CoreGiltDatasetItem nextTrial = NextTrial(isCorrect);
            SetStim(nextTrial);

            _trial = nextTrial;
  
            // Put any variables you want to add to the trial result here
            SetResponses();
        }

        /// <summary>
        /// Update dataset trial with relevant fields
        /// </summary>
        /// <param name="previousTrialCorrect"></param>
        protected CoreGiltDatasetItem NextTrial(bool previousTrialCorrect) {
            // Each call advances the dataset's adaptive state, so it should run once per trial.
            return Config.dataset.NextTrial(previousTrialCorrect);
        }

        /// <summary>
        /// Update Stim structures
        /// </summary>
        /// <param name="nextTrial"></param>
        protected virtual void SetStim(CoreGiltDatasetItem nextTrial) {
            // A null trial from the dataset clears Stim. _trial is then set to null too, so
            // HasTrial turns false.
            if (nextTrial == null) {
                Stim = null;
                return;
            }
            Stim.trialConfig = nextTrial;
        }

        protected virtual void SetResponses() {
        }
    }
}
