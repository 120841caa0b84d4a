/*
 * Turns the configured dataset into per-trial configs: Configure stores the configurator config,
 * and each Update reads the trial index, picks the matching scenario and builds one
 * Back2ItemConfig from the stimulus set, response types and timing. Configure must come before
 * Update, since Update reads _config without a check. Trial and TrialConfig return the same
 * scenario, StimConfig and ResponseConfig the same item.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace NewBack2
{
    public class Back2ItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public Back2Dataset dataset;
        public Back2StimulusSet stimulusSet;
        public Back2TimingConfig timingConfig;
    }

    /// <summary>
    /// Picks the dataset's scenario for each trial index and turns it into the stimulus and
    /// response configs. Past the last scenario, HasNoMoreTrials is true.
    /// </summary>
    public class Back2ItemConfigurator : ITaskItemConfigurator
    {
        private Back2ItemConfiguratorConfig _config;
        private Back2Scenario _trial;
        private Back2ItemConfig _item;

        /// <summary>
        /// Settable from outside; nothing in this class assigns or reads it.
        /// </summary>
        public ITaskTrialConfig TaskTrialConfig { get; set; }

        public Back2Scenario Trial => _trial;
        public Back2Scenario TrialConfig => _trial;
        public Back2ItemConfig StimConfig => _item;
        public Back2ItemConfig ResponseConfig => _item;
        public bool HasNoMoreTrials => _trial == null;

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            _config = config as Back2ItemConfiguratorConfig;
            return this;
        }

        public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
        {
            // The scenario list is cast anew on each Update, so every dataset scenario must be a
            // Back2Scenario.
            List<Back2Scenario> scenarios = _config.dataset.scenarios.ConvertAll(x => (Back2Scenario)x);
            int index = configParams.trialIndex;
            // With 5 scenarios, index 4 picks the last one and index 5 or -1 gives null, which
            // sets HasNoMoreTrials.
            _trial = index >= 0 && index < scenarios.Count ? scenarios[index] : null;
            _item = _trial == null ? null : CreateItemConfig(_trial);
        }

        protected virtual Back2ItemConfig CreateItemConfig(Back2Scenario trial)
        {
            // Missing timing falls back to a freshly built Back2TimingConfig.
            Back2TimingConfig timing = _config.timingConfig ?? new Back2TimingConfig();
            Back2StimulusSet set = _config.stimulusSet;
            List<string> responseTypes = _config.dataset.responseTypes ?? new List<string>();
            // Data values are turned into strings, so a numeric probe 3 is looked up as the key
            // "3".
            string probe = Value(trial, "probe");
            string cue = Value(trial, "cue");
            return new Back2ItemConfig
            {
                image = set != null && probe != null && set.probes != null && set.probes.ContainsKey(probe) ? set.GetProbe(probe) : null,
                outlineColor = set != null && cue != null && set.cueColors != null && set.cueColors.ContainsKey(cue) ? set.GetCueColor(cue) : Color.white,
                choiceA = Label(set, responseTypes, 0),
                choiceB = Label(set, responseTypes, 1),
                stimDisplayTime = timing.stimDisplayTime,
                // An item that expects no answer waits the shorter no-response time.
                responseTimeOutTime = trial.correctResponse < 0 ? timing.noResponseRequiredTimeOutTime : timing.responseTimeOutTime
            };
        }

        private static string Value(Back2Scenario trial, string key)
        {
            return trial.data != null && trial.data.TryGetValue(key, out object value) ? value?.ToString() : null;
        }

        private static string Label(Back2StimulusSet set, List<string> responseTypes, int index)
        {
            // With a single response type, choiceB becomes null; a type the stimulus set doesn't
            // label is shown by its raw name.
            if (index >= responseTypes.Count) return null;
            string type = responseTypes[index];
            return set != null && set.responseTypes != null && set.responseTypes.ContainsKey(type) ? set.GetRespTypeLabel(type) : type;
        }
    }
}
