/*
 * Turns dataset trials into the stimulus and response configs read for presentation. Configure
 * stores the configurator config and creates the two DmccStroopItemConfig objects once. Each
 * Update then pulls the next trial from the dataset and refills those same objects in place.
 * Configure must run before Update. When the dataset yields no trial, the configs keep the
 * previous trial's values.
 */
using UnityEngine;
using System.Collections.Generic;
using TaskPattern;

namespace DmccStroop
{
    public class DmccStroopItemConfigurator : ITaskItemConfigurator
    {
        public DmccStroopItemConfiguratorConfig _config;

        private DmccStroopDatasetItem _trial;

        private int trialIndex;

        public DmccStroopDatasetItem Trial { get { return _trial; } }

        public int TrialIndex { get { return trialIndex; } }

        /// <summary>
        /// The _stim and _response objects are reused across trials, so anyone holding StimConfig
        /// or ResponseConfig sees the new values after each Update.
        /// </summary>
        public DmccStroopItemConfig _stim = null;
        private DmccStroopItemConfig _response = null;

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            _config = config as DmccStroopItemConfiguratorConfig;

            CreateStimRespItemConfigs();

            CreateResponseItemConfig();

            return this;
        }

        protected virtual void CreateStimRespItemConfigs()
        {
            // Allocates only when null, so a repeated Configure keeps the existing objects and
            // their timing config.
            if (_stim == null)
            {
                _stim = new DmccStroopItemConfig();
            }

            if (_stim.timingConfig == null)
            {
                _stim.timingConfig = new DmccStroopTimingConfig();
            }
        }

        protected virtual void CreateResponseItemConfig()
        {
            if (_response == null)
            {
                _response = new DmccStroopItemConfig();
            }
        }

        /// <summary>
        /// A new trial is about to be presented, update the trial config object based on current trial
        /// </summary>
        /// <param name="configParams"></param>
        public virtual void Update(GeneralTaskItemConfiguratorParams configParams)
        {
            // set current trial
            if (SetTrial(configParams.trialIndex) == false)
            {
                return;
            }

            
            SetStim();

            SetResponses();

        }

        public bool HasItemConfig => _trial != null;

        public DmccStroopItemConfig StimConfig => _stim;

        public DmccStroopItemConfig ResponseConfig => _response;

        public DmccStroopDatasetItem TrialConfig => _trial;

        protected virtual bool SetTrial(int trialIndex)
        {
            DatasetItem item;
            // The trial comes from the dataset's own NextTrial sequence. A null item, or one that
            // is not a DmccStroopDatasetItem, makes SetTrial return false, and Update stops.
            item = _config.dataset.NextTrial();
            _trial = item as DmccStroopDatasetItem;

            if (_trial == null)
            {
                return false;
            }

            return true;
        }

        protected virtual void SetStim()
        {
            _stim.StimulusValues = _trial.Stimulus;

            
            _stim.StimulusBackgroundColors = new List<Color>();
            _stim.StimulusLabelColor = new List<Color>(); 

            for(int i = 0; i < _trial.Stimulus.Count; i++)
            {
                _stim.StimulusValues[i].Label = _trial.Stimulus[i].Label;
                _stim.StimulusValues[i].Color = _trial.Stimulus[i].Color;


                // A color of "na" or empty gives white. Any other name is upper-cased and resolved
                // by the stimulus set, e.g. "red" calls GetStimulusColor("RED").
                if (_stim.StimulusValues[i].Color == "na" || string.IsNullOrEmpty(_stim.StimulusValues[i].Color))
                {
                    _stim.StimulusLabelColor.Add(Color.white);
                } 
                else
                {
                    _stim.StimulusLabelColor.Add(_config.stimulusSet.GetStimulusColor(_trial.Stimulus[i].Color.ToUpper()));
                }
            }

            for(int i = 0; i < _trial.Stimulus.Count; i++)
            {
                // ShowBackground is reset on every pass, so its final value reflects only the last
                // element. For example, a first element with "na" followed by "blue" ends with
                // true.
                _stim.ShowBackground = true;

                if (_stim.StimulusValues[i].Background == "na" || string.IsNullOrEmpty(_stim.StimulusValues[i].Background))
                {
                    _stim.ShowBackground = false;
                    // A transparent placeholder keeps StimulusBackgroundColors aligned index for
                    // index with StimulusValues.
                    _stim.StimulusBackgroundColors.Add(new Color(1,1,1,0));
                }
                else
                {
                    // The background name must be a key in the trial's ColorDict, or the indexer
                    // throws.
                    _stim.StimulusBackgroundColors.Add(Trial.ColorDict[_stim.StimulusValues[i].Background]);
                }
            }

            _stim.timingConfig.stimulusDuration = _trial.stimulusDuration;
            _stim.timingConfig.iti = _trial.iti;

            _stim.DatasetItem = _trial;
        }

        protected virtual void SetResponses()
        {
            _response.ResponseValues = _trial.Responses;
            // The count only sets capacity; the list starts empty and grows only through the Add
            // calls below.
            _response.ButtonBackgroundColors = new List<Color>(_response.ResponseValues.Count);
            _stim.ExpectsAudioResponse = false;
            _response.ExpectsAudioResponse = false;
            for (int i = 0; i < _response.ResponseValues.Count; i++)
            {
                _response.ResponseValues[i].Key = _trial.Responses[i].Key;
                // A response with no element marks both configs as expecting audio and adds no
                // button color. For example, three responses with one lacking an element yield two
                // colors.
                if (_response.ResponseValues[i].Element == null)
                {
                    _stim.ExpectsAudioResponse = true;
                    _response.ExpectsAudioResponse = true;
                }

                else if (_response.ResponseValues[i].Value == "na" || string.IsNullOrEmpty(_response.ResponseValues[i].Value))
                {
                    _response.ButtonBackgroundColors.Add(Color.white);
                }
                else
                {
                    Debug.Log($"response value: {_response.ResponseValues[i].Value}, color: {Trial.ColorDict[_response.ResponseValues[i].Value]}\n");
                    _response.ButtonBackgroundColors.Add(Trial.ColorDict[_response.ResponseValues[i].Element.Background]);
                }
            }

            _response.DatasetItem = _trial;
        }
    }

}
