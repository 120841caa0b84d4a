/*
 * Feeds the voice task one item at a time. Configure stores the config, resets the counters and
 * builds an audio renderer from the stimulus collection. Each UpdateConfiguration then pulls the
 * next dataset item and renders its audio into a VoiceTaskItemConfig. Configure must run before
 * any update, because the dataset and the renderer come from it.
 */
using System.Collections.Generic;
using RALNOFEN.Audio;
using TaskPattern;
using UnityEngine;
using RALNOFEN.UI.Dialogs;
using _Tasks._EFMat.Shared.GTP;

namespace VoiceTask
{
    public class VoiceTaskItemConfigurator : ITaskItemConfigurator
    {
        public VoiceTaskItemConfig Stimuli { get; protected set; }
        public VoiceTaskDatasetItem CurrentTrial { get; private set; }
        public int TrialNumber {get; private set;}
        public int StreakNumber {get; private set;}
        VoiceTaskStimulusSet _stimulusSet;
        private VoiceTaskItemConfiguratorConfig Config { get; set; }
        private StimulusCollectionRenderer _stimRenderer;

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            var actualConfig = config.CastToConcreteType<VoiceTaskItemConfiguratorConfig>();
            Config = actualConfig;
            if (_stimulusSet == null)
            {
                _stimulusSet = new VoiceTaskStimulusSet();
            }
            TrialNumber = 0;
            StreakNumber = 0;
            _stimRenderer = Config.StimulusCollection.ConstructSound();
            return this;
        }
        
        public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            var configuratorParamsAsDirection = configuratorParams.CastToConcreteType<VoiceTaskItemConfiguratorParams>();
            // A null trial result starts a new streak: the streak count goes up and the trial
            // count restarts, so the streak's first item is trial 1.
            if (configuratorParamsAsDirection.TrialResult == null)
            {
                StreakNumber++;
                TrialNumber = 0;
            }
            CurrentTrial = NextTrial();
            if (CurrentTrial == null)
            {
                // At the end of the dataset CurrentTrial is null, and Stimuli still holds the
                // previous item's stimulus.
                return;
            }
            TrialNumber++;
            Stimuli = GetStimuli(CurrentTrial);
        }

        VoiceTaskDatasetItem NextTrial()
        {
            return Config.Dataset.NextTrial();
        }

        VoiceTaskItemConfig GetStimuli(VoiceTaskDatasetItem nextTrial)
        {
            return new VoiceTaskItemConfig(CreateAudioStimulus(nextTrial.audioPath), nextTrial.correctAnswer);
        }

        IBGCStream[] CreateAudioStimulus(string[] audioPaths)
        {
            // Items past the first set of a block carry no audio paths, so their stimulus array is
            // null, not empty.
            if (audioPaths == null)
            {
                return null;
            }
            var stimuli = new List<IBGCStream>();
            _stimRenderer.GetVoiceRenderer().SetPaths(audioPaths);
            _stimRenderer.SeriesBuildMethod(true, 3);
            // The renderer is built, checked and read with the same argument; the result holds one
            // stream, or none when the sound is not ready or the clip is null.
            if (_stimRenderer.SoundReady(3))
            {
                // A non-empty error report is shown to the user and then thrown, which stops the
                // update.
                if (!string.IsNullOrEmpty(_stimRenderer.errorReport))
                {
                    ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "An unexpected error occurred while trying to play the audio stimulus.", _stimRenderer.errorReport);
                    throw new System.Exception("An unexpected error occurred rendering the stimulus. " + _stimRenderer.errorReport);
                }
                IBGCStream clipStim = _stimRenderer.GetClip(3);
                if (clipStim == null)
                {
                    Debug.LogError("Unable to generate a valid audio stimuli.");
                }
                else
                {
                    stimuli.Add(clipStim);
                }
            }

            return stimuli.ToArray();
        }
    }
}
