/*
 * Prepares each trial's stimulus and response display settings for the task states to read.
 * Configure stores the dataset and stimulus set and ensures that the stimulus config, its timing
 * config and the response config exist; it must run before Update. Each Update pulls the next
 * trial from the dataset. SetStim and SetResponses then expose that trial's stimulus and response
 * lists and build matching color lists from the trial's color table and the stimulus set. The two
 * configs are reused and overwritten in place each trial.
 */
using System.Collections.Generic;
using TaskPattern;

using UnityEngine;
using UnityEngine.Audio;


using NewMuri;

namespace NewDmccStroop {
    // Pass into the item configurator the dataset
    public class DmccStroopItemConfiguratorConfig : ITaskItemConfiguratorConfig {
        public DmccStroopDataset dataset;
        public DmccStroopStimulusSet stimulusSet;
    }

    // Configures the items for the dmccstroop test that are to be displayed in the all fsm states
    public class DmccStroopItemConfigurator : ITaskItemConfigurator{
        public DmccStroopItemConfiguratorConfig _config;
        DmccStroopDatasetItem _trial;
        int trialIndex;
        public DmccStroopItemConfig _stim;
        DmccStroopItemConfig _response;
        

        
        public DmccStroopDatasetItem Trial { get => _trial; }
        public int TrialIndex { get => trialIndex; }        

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config) {
            _config = config as DmccStroopItemConfiguratorConfig;
            
            CreateStimRespItemConfigs();
            CreateResponseItemConfig();

            return this;
        }
        
        // Ensure that the item configs are not null. Do not remove any code from this function unless you definitely
        // need to.
        protected virtual void CreateStimRespItemConfigs() {
            // Creates the configs only when they are missing, so calling Configure again keeps the
            // existing objects.
            if (_stim == null) _stim = new DmccStroopItemConfig();
            
            {
                if (_stim.timingConfig == null) _stim.timingConfig = new DmccStroopTimingConfig();
            }
        }
        
        protected virtual void CreateResponseItemConfig() {
            if(_response == null) _response = new DmccStroopItemConfig();
        }

        public virtual void Update(GeneralTaskItemConfiguratorParams configParams) {
            // This will return false if the dataset is empty
            if(!SetTrial(configParams.trialIndex)) return;
            
            // Set the stimulus and response items
            SetStim();
            SetResponses();
        }

        public bool HasItemConfig { get => _trial != null; }
        public DmccStroopItemConfig StimConfig { get => _stim; }
        public DmccStroopItemConfig ResponseConfig { get => _response; }
        public DmccStroopDatasetItem TrialConfig { get => _trial; }

        
        protected virtual bool SetTrial(int trialIndex) {
            // The trialIndex argument is not used here; trial order comes from the dataset. A null
            // result, or one of another type, makes Update return early, leaving the configs
            // holding the previous trial.
            _trial = _config.dataset.NextTrial() as DmccStroopDatasetItem;
            return _trial != null;
        }

        
        // Sets alot of the items for the stimulus config
        protected virtual void SetStim() {

            // StimulusValues is the trial's own list, not a copy, so the Label and Color
            // assignments in the loop read and write the same objects.
            _stim.StimulusValues = _trial.Stimulus;
            _stim.StimulusBackgroundColors = new List<Color>();
            _stim.StimulusLabelColor = new List<Color>();
            for (int i = 0; i < _trial.Stimulus.Count; i++)
            {
                _stim.StimulusValues[i].Label = _trial.Stimulus[i].Label;
                _stim.StimulusValues[i].Color = _trial.Stimulus[i].Color;
                // A color of "na" or empty gives a white label. Any other color is upper-cased
                // before the stimulus set lookup, so "red" is looked up as "RED".
                if (_stim.StimulusValues[i].Color == "na" || string.IsNullOrEmpty(_stim.StimulusValues[i].Color))
                {
                    _stim.StimulusLabelColor.Add(Color.white);    
                }
                else
                {
                    _stim.StimulusLabelColor.Add(_config.stimulusSet.GetStimulusColor(_trial.Stimulus[i].Color.ToUpper()));
                }

            }

            for (int i = 0; i < _trial.Stimulus.Count; i++)
            {
                // ShowBackground is reset on every pass, so after the loop it reflects only the
                // last stimulus. With no stimuli, it keeps the previous trial's value.
                _stim.ShowBackground = true;
                if (_stim.StimulusValues[i].Background == "na" || string.IsNullOrEmpty(_stim.StimulusValues[i].Background))
                {  
                    _stim.ShowBackground = false;
                    _stim.StimulusBackgroundColors.Add(new Color(1f, 1f, 1f, 0f)); // fully transparent
                }
                else
                {
                    // A background name must be a key in the trial's ColorDict, or the indexer
                    // throws KeyNotFoundException.
                    _stim.StimulusBackgroundColors.Add( Trial.ColorDict[_stim.StimulusValues[i].Background]);
                }
            }

            _stim.timingConfig.stimulusDuration = _trial.stimulusDuration;
            _stim.timingConfig.iti = _trial.iti;
            _stim.DatasetItem = _trial;

        }


        
        protected virtual void SetResponses() {
            _response.ResponseValues = _trial.Responses;
            // The count only sets capacity; the list starts empty and is filled below.
            _response.ButtonBackgroundColors = new List<Color>(_response.ResponseValues.Count);
            _stim.ExpectsAudioResponse = false;
            _response.ExpectsAudioResponse = false;
            for (int i = 0; i < _response.ResponseValues.Count; i++)
            {
                _response.ResponseValues[i].Key = _trial.Responses[i].Key;
                // A response without an element marks both configs as expecting audio and adds no
                // button color, so ButtonBackgroundColors can be shorter than ResponseValues.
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
                    // Both the response value and the element's background must be keys in
                    // ColorDict: this log line looks up the value, and the next line looks up the
                    // background.
                    Debug.Log(string.Format("response value: {0}, color: {1}\n", 
                        _response.ResponseValues[i].Value, Trial.ColorDict[_response.ResponseValues[i].Value]));
                    _response.ButtonBackgroundColors.Add(Trial.ColorDict[_response.ResponseValues[i].Element.Background]);
                }
            }
            _response.DatasetItem = _trial;
        }
    }
}
