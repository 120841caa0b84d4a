/*
 * Prepares each trial's stimulus for the direction task. Configure stores the configurator config,
 * resets the trial and streak counters and, for audio tasks, builds the sound renderer. Each
 * UpdateConfiguration call then pulls the next item from the dataset and turns it into a
 * DirectionTaskItemConfig, using audio when IsAudioStimulus is set and an image otherwise.
 * Configure must run before UpdateConfiguration, because trials are read from Config.Dataset.
 */
using System;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using TaskPattern;
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;

namespace DirectionTask
{
    public partial class DirectionTaskItemConfigurator : ITaskItemConfigurator 
    {
        public DirectionTaskItemConfig Stimuli { get; protected set; }
        public DirectionTaskDataset.DirectionTaskDatasetItem CurrentTrial { get; private set; }
        /// <summary>
        /// Counts trials within the current streak. Configure and each new streak reset it, and it
        /// goes up only when the dataset yields an item.
        /// </summary>
        public int TrialNumber { get; private set; }
        public int StreakNumber { get; private set; }

        private readonly bool[] _defaultTaskSet = {true};
        /// <summary>
        /// Created on the first Configure and kept across later reconfigurations.
        /// </summary>
        private DirectionTaskStimulusSet _stimulusSet;
        private StimulusCollectionRenderer _stimRenderer;
        /// <summary>
        /// Alternates between 2 and 3 across audio trials. It starts at 0, so the first audio trial
        /// uses 2.
        /// </summary>
        private int _nextStimIndex;
        private DirectionTaskItemConfiguratorConfig Config { get; set; }

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            DirectionTaskItemConfiguratorConfig localConfig = GtpHelper.CastToConcreteType<DirectionTaskItemConfiguratorConfig>(config);
            Config = localConfig;
            if (_stimulusSet == null)
            {
                _stimulusSet = new DirectionTaskStimulusSet();
            }

            TrialNumber = 0;
            StreakNumber = 0;

            if (Config.IsAudioStimulus)
            {
                // stim renderer is an object that contains the audio that will be played.
                _stimRenderer = Config.StimulusCollection.ConstructSound();
                //Loads the temporary audio into the _stimRenderer. You can now play audio in the task using _stimRenderer
                _stimRenderer.BuildSet(_defaultTaskSet);
            }
            return this;
        }

        public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            var trialResult = GtpHelper.CastToConcreteType<DirectionTaskItemConfiguratorParams>(configuratorParams).TrialResult;

            // A non-null trial result continues the current streak, and a null one starts a new
            // streak. For example, a first call with null moves StreakNumber from 0 to 1 and, once
            // an item is found, TrialNumber from 0 to 1.
            bool beginNewTrial = trialResult != null;

            if (beginNewTrial)
            {
                CurrentTrial = NextTrial();
            }
            else
            {
                StreakNumber++;
                TrialNumber = 0;
                CurrentTrial = NextTrial();
            }

            // When the dataset is exhausted, TrialNumber is not incremented and Stimuli keeps the
            // previous trial's value.
            if (CurrentTrial == null)
            {
                SetResponses();
                return;
            }

            TrialNumber++;

            Stimuli = GetStimuli(CurrentTrial);
            SetResponses();
        }

        private DirectionTaskDataset.DirectionTaskDatasetItem NextTrial()
        {
            return Config.Dataset.NextTrial();
        }

        private DirectionTaskItemConfig GetStimuli(DirectionTaskDataset.DirectionTaskDatasetItem nextTrial)
        {
            
            DirectionTaskDataset.Input.StimulusDirection direction = nextTrial.StimDirection;
            // Audio takes precedence: if both IsAudioStimulus and IsImageStimulus are true, only
            // an audio stimulus is built.
            if (Config.IsAudioStimulus)
            {
                var sound = CreateAudioStimulus(nextTrial.IsTarget);
                return new DirectionTaskItemConfig(direction, sound, null);
            }

            if (Config.IsImageStimulus)
            {
                var texture = CreateImageStimulus(0, direction);
                return new DirectionTaskItemConfig(direction, null, texture);
            }

            throw new Exception("Unable to create stimulus. Neither IsAudioStimulus nor IsImageStimulus is true.");
        }

        private void SetResponses()
        {
        }

        private IBGCStream CreateAudioStimulus(bool isTarget)
        {
            // Starting from 0, the sequence runs 2, 3, 2, 3, so two audio trials in a row never
            // use the same index.
            _nextStimIndex = _nextStimIndex == 2 ? 3 : 2; // Alternates stim between each trial
            _stimRenderer.SeriesBuildMethod(isTarget, _nextStimIndex); // Prepares the stimulus to be played

            // This throws in three cases: the sound is not ready, the error report is non-empty
            // (an acknowledgment dialog is shown first), or the clip is null.
            if (_stimRenderer.SoundReady(_nextStimIndex))
            {
                if (!string.IsNullOrEmpty(_stimRenderer.errorReport))
                {
                    RALNOFEN.UI.Dialogs.ModalDialog.ShowSimpleModal(
                        RALNOFEN.UI.Dialogs.ModalDialog.Mode.ACK,
                        "An unexpected error occurred while trying to play the audio stimulus.",
                        _stimRenderer.errorReport);

                    throw new Exception("An unexpected error occurred rendering the stimulus. " + _stimRenderer.errorReport);
                }

                IBGCStream audioStim = _stimRenderer.GetClip(_nextStimIndex);

                if (audioStim == null)
                {
                    throw new NullReferenceException("Unable to generate a valid audio stimuli.");
                }

                return audioStim;
            }
            throw new NullReferenceException("Unable to generate a valid audio stimuli.");
        }
    }
}
