/*
 * Turns the dataset trial at a requested index into display-ready settings, replacing stimulus and
 * response names with sprites from the configured stimulus set. Configure must run before Update,
 * since it stores the config and creates the one MuriMultiItemConfig that every Update refills.
 * StimConfig and ResponseConfig return that same object, and TrialConfig and Trial both return the
 * current trial.
 */
using System;
using uSource;
using UnityEngine;
using MURI.Serialize;
using TaskPattern;
using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace NewMuriMulti
{
    /// <summary>
    /// Per-trial display settings shared by the stimulus and response sides and refilled on each
    /// Update.
    /// </summary>
    public class MuriMultiItemConfig
    {
        public MuriMultiTimingConfig timingConfig;
        public string stimALabel;
        public string stimBLabel;
        public string probeLabel;
        public List<StimConfig> stimConfigs;
        public List<ResponseConfig> responseConfigs;
        public Dictionary<string, UnityEngine.Color> colorDictionary;
    }
    public class StimConfig
    {
        public string slotName;
        public UnityEngine.Sprite sprite;
        public string label;
        public ElementTiming fixationTiming;
        public string topLabel;
        public string bottomLabel;
        public string bottomLabelColor;
    }
    public class ResponseConfig
    {
        public string state;
        public UnityEngine.Sprite sprite;
        public string label;
        public ElementTiming timing;
        public string orientationName;
        public string position;
    }
    public class MuriMultiItemConfigurator : ITaskItemConfigurator
    {
        private MuriMultiItemConfiguratorConfig _config;
        private MuriMultiDatasetItem _trial;
        private MuriMultiItemConfig _stim;

        public MuriMultiDatasetItem Trial
        {
            get { return _trial; }
        }

        public ITaskTrialConfig TaskTrialConfig { get; set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            _config = config as MuriMultiItemConfiguratorConfig;
            CreateStimRespItemConfigs();
            return this;
        }

        protected virtual void CreateStimRespItemConfigs()
        {
            // Keeps an existing config object and its timing config, so a repeated Configure does
            // not replace what consumers already hold.
            if (_stim == null)
            {
                _stim = new MuriMultiItemConfig();
            }
            MuriMultiItemConfig stimConfig = _stim;
            if (stimConfig.timingConfig == null)
            {
                stimConfig.timingConfig = new MuriMultiTimingConfig();
            }
        }


        public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
        {
            // An out-of-range index clears the trial and skips the refill. The config then still
            // holds the previous trial's lists while HasItemConfig turns false.
            if (!SetTrial(configParams.trialIndex)) { return; }
            SetStim();
            SetResponses();
        }

        public bool HasItemConfig
        {
            get { return _trial != null; }
        }

        public MuriMultiItemConfig StimConfig
        {
            get { return _stim; }
        }

        public MuriMultiItemConfig ResponseConfig
        {
            get { return _stim; }
        }

        public MuriMultiDatasetItem TrialConfig
        {
            get { return _trial; }
        }
        protected virtual void SetTrialConfig()
        {
            TaskTrialConfig = new MuriMultiTaskTrialConfig();
        }

        protected virtual bool SetTrial(int trialIndex)
        {
            MuriMultiDataset dataset = _config.dataset;

            // Valid indices run from 0 to Trials.Count - 1, so the empty tutorial dataset rejects
            // every index.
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

            // A fresh list on each Update, so a list taken from an earlier trial is not changed.
            _stim.stimConfigs = new List<StimConfig>();
            foreach (var stim in _trial.stimulusItems)
            {
                // The sprite key joins four names with underscores; shape circle, color red,
                // orientation up and edge solid give circle_red_up_solid.
                var key = $"{stim.shapeName}_{stim.colorName}_{stim.orientationName}_{stim.edgeName}";
                Debug.Log(key);
                Debug.Log(_config.stimulusSet.GetImage(key));

                _stim.stimConfigs.Add(new StimConfig
                {
                    slotName = stim.slotName,
                    sprite = _config.stimulusSet.GetImage(key),
                    label = stim.label,
                    fixationTiming = stim.fixationTiming,
                    topLabel = stim.topLabel,
                    bottomLabel = stim.bottomLabel,
                    bottomLabelColor = stim.bottomLabelColor
                });
            }
        }
        protected virtual void SetResponses()
        {
            // Response sprites are looked up by the image name exactly as written in the JSON, not
            // by a composed key.
            _stim.responseConfigs = new List<ResponseConfig>();

            foreach (var response in _trial.responseItems)
            {
                _stim.responseConfigs.Add(new ResponseConfig
                {
                    state = response.state,
                    sprite = _config.stimulusSet.GetImage(response.imageName),
                    label = response.label,
                    timing = response.timing,
                    position = response.position
                });
            }
        }
    }
}
