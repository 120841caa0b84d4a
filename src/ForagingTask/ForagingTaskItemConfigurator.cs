/*
 * Supplies each foraging trial's data and audio. Configure stores the dataset and builds a
 * stimulus renderer. Each UpdateConfiguration call then advances the dataset to its next item and
 * updates the trial and streak counters. It also renders the stimulus from the correct response's
 * voice clip mixed with a rendered series clip. Configure must run before UpdateConfiguration,
 * since both the dataset and the renderer come from it.
 */
using System;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Dialogs;
using _Tasks._EFMat.Shared.GTP;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace ForagingTask
{
    public class ForagingTaskItemConfigurator : ITaskItemConfigurator
    {
        /// <summary>
        /// A one-element set passed to BuildSet when the renderer is created.
        /// </summary>
        private readonly bool[] _defaultTaskSet = new bool[] { true };

        public ForagingTaskItemConfig Stimuli { get; protected set; }

        public ForagingTaskDatasetItem CurrentTrial { get; private set; }
        public int TrialNumber { get; private set; }
        public int StreakNumber { get; private set; }
        private ForagingTaskItemConfiguratorConfig Config { get; set; }

        private StimulusCollectionRenderer _stimRenderer;
        /// <summary>
        /// Alternates between series indices 2 and 3; it starts at 0, so the first
        /// CreateAudioStimulus call uses 2.
        /// </summary>
        private int _nextStimIndex;

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            var configConcreteType = config.CastToConcreteType<ForagingTaskItemConfiguratorConfig>();
            Config = configConcreteType;

            TrialNumber = 0;
            StreakNumber = 0;
            _stimRenderer = Config.StimulusCollection.ConstructSound();
            _stimRenderer.BuildSet(_defaultTaskSet);
            return this;
        }

        public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            var trialConfiguratorParams = configuratorParams.CastToConcreteType<ForagingTaskItemConfiguratorParams>();

            // A null trial result starts a new streak: StreakNumber rises and TrialNumber
            // restarts, so the first call yields streak 1, trial 1.
            if (trialConfiguratorParams.TrialResult == null)
            {

                StreakNumber += 1;
                TrialNumber = 0;
                CurrentTrial = NextTrial();
            }
            else
            {

                CurrentTrial = NextTrial();
            }

            // When the dataset is exhausted or its algorithm is done, CurrentTrial is null and
            // Stimuli keeps the previous trial's value.
            if (CurrentTrial == null)
            {
                return;
            }

            TrialNumber += 1;

            Stimuli = GetStimuli(CurrentTrial);
        }

        private ForagingTaskDatasetItem NextTrial()
        {
            ForagingTaskDatasetItem nextTrial = Config.Dataset.NextTrial();
            return nextTrial;
        }

        private ForagingTaskItemConfig GetStimuli(ForagingTaskDatasetItem nextTrial)
        {
            if (nextTrial != null)
            {
                global::Stimuli.VoiceStimulus.VoiceRenderer voiceRenderer = _stimRenderer.GetVoiceRenderer();
                // Only the correct response is voiced; VoiceTaskJsonDataSet.GetAudioPath turns its
                // audio id into a path.
                string audioID = nextTrial.responses[nextTrial.correctIndex].audioId;
                IBGCStream voice = voiceRenderer.GetVoice(VoiceTaskJsonDataSet.GetAudioPath(audioID));
                // The voice is brought up to two channels before it is mixed with the series clip.
                voice = voice.UpChannel(2);
                _stimRenderer.SeriesBuildMethod(true, 1);
                IBGCStream score = _stimRenderer.GetClip(1);

                if (score != null)
                {
                    // The series clip is cut to the voice's duration so the mix ends with the
                    // voice; without a clip the voice plays alone.
                    voice = voice.AddWith(score.Truncate(voice.Duration()));
                }

                return new ForagingTaskItemConfig(voice);
            }
            else
            {
                return new ForagingTaskItemConfig(CreateAudioStimulus(false));
            }
        }

        private IBGCStream CreateAudioStimulus(bool isTarget)
        {
            // The index switches on each call: 0 becomes 2, then 3, 2, 3 and so on.
            _nextStimIndex = _nextStimIndex == 2 ? 3 : 2;
            _stimRenderer.SeriesBuildMethod(isTarget, _nextStimIndex);

            if (_stimRenderer.SoundReady(_nextStimIndex))
            {
                // A renderer error report is shown in a debugging dialog and then thrown as an
                // exception.
                if (!string.IsNullOrEmpty(_stimRenderer.errorReport))
                {
                    ModalDialog.ShowSimpleModal(
                        ModalDialog.Mode.Debugging,
                        "An unexpected error occurred while trying to play the audio stimulus.",
                        _stimRenderer.errorReport);
                    throw new Exception("An unexpected error occurred rendering the stimulus. " + _stimRenderer.errorReport);
                }

                var nextClip = _stimRenderer.GetClip(_nextStimIndex);

                if (nextClip == null)
                {
                    throw new System.NullReferenceException("Unable to generate a valid audio stimuli.");
                }

                return nextClip;
            }

            // Reached when the sound at the chosen index is not ready.
            throw new System.NullReferenceException("Unable to generate a valid audio stimuli.");
        }
    }
}
