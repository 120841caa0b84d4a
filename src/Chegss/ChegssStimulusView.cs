/*
 * Shows a Chegss trial's stimulus and plays its audio. Present makes the container visible, sets
 * the mixer's master volume from the item config, sizes the choice images and loads their sprites
 * while keeping them hidden. After that, callers drive the trial by key through ShowElement and
 * HideElement, which start or stop the looping mask on one audio source and the word on another
 * and show or hide the pictures. All content comes from the current ChegssStimulusViewConfig,
 * whose item config holds the trial's stimulus and choices. Dismiss and trial feedback both stop
 * both sources, so no sound outlives the trial.
 */
using System;
using JALVOTIA.Core;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Chegss {
    /// <summary>
    /// Plays one trial: the masking noise under the whole stimulus, the spoken word after the word
    /// delay, then the pictures of the choices.
    /// </summary>
    public class ChegssStimulusView : GeneralTaskView, ITaskTrialFeedback {
        protected ChegssStimulusViewElements _elements => Elements as ChegssStimulusViewElements;
        protected ChegssStimulusViewConfig _config => Config as ChegssStimulusViewConfig;

        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);
            // The mixer is optional; with none, loudness rests on each source's own volume.
            // SetFloat only takes effect if the mixer exposes a parameter named "MasterVolume".
            _elements.audioMixer?.SetFloat("MasterVolume", _config.itemConfig.masterVolume);
            ResizeImages();
            // Hiding here still assigns each used image its choice sprite, so the later "Image"
            // key only has to toggle visibility.
            ShowImages(false);
            return false;
        }

        protected override bool DoDismiss() {
            StopAudio();
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        /// <summary>
        /// Keys not listed are ignored, and "Image" and "ShowImage" do the same thing.
        /// </summary>
        public override void ShowElement(string key, object content = null) {
            switch (key) {
                case "Noise":
                    PlayNoise();
                    break;
                case "Stim":
                    _elements.stim.container.gameObject.SetActive(true);
                    break;
                case "Word":
                    // The word plays once at full source volume; only the mask takes the
                    // configured noise volume.
                    Play(_elements.wordAudioSource, _config.itemConfig.trialConfig.stimulus.resourceAudioClip, 1f, false);
                    break;
                case "Image":
                case "ShowImage":
                    ShowImages(true);
                    break;
                case "TutorialStop":
                    StopAudio();
                    break;
            }
        }

        public override void HideElement(string key) {
            switch (key) {
                case "Noise":
                    _elements.maskAudioSource.Stop();
                    break;
                case "Stim":
                    // Hiding "Stim" also cuts the word, but it leaves the mask looping until
                    // "Noise" is hidden or all audio is stopped.
                    _elements.stim.container.gameObject.SetActive(false);
                    _elements.wordAudioSource.Stop();
                    break;
                case "Word":
                    _elements.wordAudioSource.Stop();
                    break;
                case "Image":
                    ShowImages(false);
                    break;
            }
        }

        /// <summary>
        /// The noise loops at the trial's noise volume, from the stimulus's mask clip.
        /// </summary>
        private void PlayNoise() {
            AudioClip mask = _config.itemConfig.trialConfig.stimulus.maskAudioClip;
            // A stimulus without a mask clip simply plays no noise.
            if (mask != null) {
                Play(_elements.maskAudioSource, mask, _config.noiseVolume, true);
            }
        }

        private static void Play(AudioSource source, AudioClip clip, float volume, bool loop) {
            // Assigning the clip and calling Play restarts the source from the beginning and
            // replaces whatever it was playing.
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }

        private void StopAudio() {
            _elements.wordAudioSource.Stop();
            _elements.maskAudioSource.Stop();
        }

        /// <summary>
        /// Image i shows choice i's picture; images beyond the choices stay hidden.
        /// </summary>
        private void ShowImages(bool show) {
            ChegssChoiceConfig[] choices = _config.itemConfig.trialConfig.choices;
            _elements.imageContainer.gameObject.SetActive(show);
            // With four images and three choices, images 0 to 2 get sprites and image 3 stays off
            // even when show is true; a null choices array leaves every image off.
            for (int i = 0; i < _elements.images.Length; i++) {
                bool used = choices != null && i < choices.Length;
                if (used) {
                    _elements.images[i].sprite = choices[i].sprite;
                }
                _elements.images[i].gameObject.SetActive(show && used);
            }
        }

        private void ResizeImages() {
            // Only ChegssCustomStimOptions carry a size; with any other options the images keep
            // their current size.
            if (_config.stimulusOptions is ChegssCustomStimOptions options) {
                foreach (Image image in _elements.images) {
                    image.rectTransform.sizeDelta = new Vector2(options.ImageWidth, options.ImageHeight);
                }
            }
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
            // Feedback shows nothing. It silences the trial and reports completion at once through
            // done, when done is given.
            StopAudio();
            done?.Invoke(this);
        }
    }

    public class ChegssStimulusViewConfig : ITaskViewConfig {
        public ISimpleStimulusResponseStimulusOptions stimulusOptions { get; set; }
        public ChegssItemConfig itemConfig;
        public ChegssTimingConfig timingConfig;
        /// <summary>
        /// Volume for the looping mask only; the word does not use it.
        /// </summary>
        public float noiseVolume;
    }

    public class ChegssStimulusItemViewElements : CoreStimulusViewElements {
    }
}
