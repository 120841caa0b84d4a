/*
 * Turns one dataset trial into the stimulus and response settings of a single reusable
 * MuriMultiItemConfig. Configure stores the configurator config and makes sure that item config
 * and its timing exist. Each Update then picks the trial by index and rebuilds the stimulus and
 * response lists, resolving sprites from the stimulus set by name. StimConfig and ResponseConfig
 * return the same object, so both reflect the latest Update. Configure must run before Update,
 * because SetTrial reads _config.dataset.
 */
using System;
using System.Collections.Generic;
using JALVOTIA.Core;
using NewMuriMulti;
using TaskPattern;
using UnityEngine;
using Random = UnityEngine.Random;

namespace NewMuriMulti
{
    public class MuriMultiItemConfigurator : ITaskItemConfigurator
    {
        private MuriMultiItemConfiguratorConfig _config;
        private MuriMultiDatasetItem _trial;
        private MuriMultiItemConfig _stim;
        public MuriMultiDatasetItem Trial => _trial;
        public ITaskTrialConfig TaskTrialConfig { get; set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            _config = config as MuriMultiItemConfiguratorConfig;
            CreateStimRespItemConfigs();
            return this;
        }

        protected virtual void CreateStimRespItemConfigs()
        {
            // The item config is created once and reused, so calling Configure again keeps the
            // same object and its timingConfig.
            if (_stim == null)
            {
                _stim = new MuriMultiItemConfig();
            }
            
            var stim = _stim;
                        
            if (stim.timingConfig == null)
            {
                stim.timingConfig = new MuriMultiTimingConfig();
            }
        }

        public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
        {
            // An out-of-range index clears _trial and returns early. The stimulus and response
            // lists from the previous trial stay in _stim.
            if (!SetTrial(configParams.trialIndex)) return;
            
            SetStim();
            SetResponses();
        }

        /// <summary>
        /// True only after a SetTrial call with a valid index.
        /// </summary>
        public bool HasItemConfig => _trial != null;
        public MuriMultiItemConfig StimConfig => _stim;
        public MuriMultiItemConfig ResponseConfig => _stim;
        public MuriMultiDatasetItem TrialConfig => _trial;

        /// <summary>
        /// Replaces TaskTrialConfig with a fresh, empty trial config.
        /// </summary>
        protected virtual void SetTrialConfig()
        {
            TaskTrialConfig = new MuriMultiTaskTrialConfig();
        }

        protected virtual bool SetTrial(int trialIndex)
        {
            var dataset = _config.dataset;
            
            // With 10 trials, indexes 0 to 9 are accepted and 10 or -1 are rejected.
            if (trialIndex < 0 || trialIndex >= dataset.Trials.Count)
            {
                _trial = null;
                return false;
            }

            _trial = dataset.Trials[trialIndex];
            
            return true;
        }

        protected virtual void SetStim()
        {
            _stim.stimALabel = _trial.stimA;
            _stim.stimBLabel = _trial.stimB;
            _stim.probeLabel = _trial.probe;
            _stim.colorDictionary = _trial.colorDictionary;
            // A new list is built for each trial, so stimuli from the previous trial never carry
            // over.
            _stim.stimConfigs = new List<StimConfig>();

            foreach (var stimItem in _trial.stimulusItems)
            {
                // The sprite key joins four item fields with underscores; shape "circle", color
                // "red", orientation "up" and edge "solid" give "circle_red_up_solid".
                var spriteName = $"{stimItem.shapeName}_{stimItem.colorName}_{stimItem.orientationName}_{stimItem.edgeName}";
                Debug.Log(spriteName);
                Debug.Log(_config.stimulusSet.GetImage(spriteName));
                _stim.stimConfigs.Add(new StimConfig
                {
                    slotName = stimItem.slotName,
                    sprite = _config.stimulusSet.GetImage(spriteName),
                    label = stimItem.label,
                    fixationTiming = stimItem.fixationTiming,
                    topLabel = stimItem.topLabel,
                    bottomLabel = stimItem.bottomLabel,
                    bottomLabelColor = stimItem.bottomLabelColor
                });
            }
        }


        protected virtual void SetResponses()
        {
            // Response entries keep the dataset order; MuriMultiResponseView pairs entry i with
            // button i.
            _stim.responseConfigs = new List<ResponseConfig>();

            foreach (var responseItem in _trial.responseItems)
            {
                _stim.responseConfigs.Add(new ResponseConfig
                {
                    state = responseItem.state,
                    sprite = _config.stimulusSet.GetImage(responseItem.imageName),
                    label = responseItem.label,
                    timing = responseItem.timing,
                    position = responseItem.position
                });
            }
        }
    }
}
