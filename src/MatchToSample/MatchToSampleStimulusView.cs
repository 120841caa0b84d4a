/*
 * Presents the sample stimulus: shows an image panel sized from the custom stimulus options, plays
 * each stimulus audio clip in turn, and counts the stimuli on the panel's text.
 * ShowElement("Stim") starts ShowStims, which in turn starts ChangeImageText; both wait on the
 * token from _cts, which DoPresent renews and trial feedback cancels. When the counter finishes it
 * hides the panel, and feedback stops the audio and completes at once.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MatchToSample {
    public class MatchToSampleStimulusView : GeneralTaskView, ITaskTrialFeedback {

        /// <summary>
        /// Renewed on each DoPresent; cancelling it stops both the audio loop and the counter for
        /// the current trial.
        /// </summary>
        protected CancellationTokenSource _cts;
        private Action<ITaskTrialFeedback> _feedbackDone;

        protected MatchToSampleStimulusViewElements _elements =>
            Elements as MatchToSampleStimulusViewElements;

        protected MatchToSampleStimulusViewConfig _config =>
            Config as MatchToSampleStimulusViewConfig;

        protected override bool DoPresent() {
            _cts?.Dispose();
            _cts = new CancellationTokenSource();

            _elements.container.gameObject.SetActive(true);
            _elements.stim.container.gameObject.SetActive(true);
            ResizeStim();
            ResetImageText();
            return false;
        }

        protected override bool DoDismiss() {
            _elements.container.gameObject.SetActive(false);

            return false;
        }

        public override void ShowElement(string key, object content = null) {
            switch (key) {
                case "ITI":
                    break;
                case "Stim":
                    // Fire-and-forget, so this returns before playback ends.
                    ShowStims(true).Forget();
                    break;
               
            }
        }

        public override void HideElement(string key) {
            switch (key) {
                case "ITI":
                    break;
                case "Stim":
                    ShowStims(false).Forget();
                    break;
                
            }
        }

        /// <summary>
        /// Turns ImageWidth and ImageHeight into a sizeDelta that covers that many screen pixels.
        /// The panel is set to 275 by 275, measured on screen between opposite corners (null
        /// camera, as for an overlay canvas), and each target divided by the measured size scales
        /// the 275. Example: if 275 units measure 550 pixels and ImageWidth is 275, the ratio is
        /// 0.5 and sizeDelta.x becomes 137.5. Other option types leave the size untouched.
        /// </summary>
        protected void ResizeStim() {
            if (_config.stimulusOptions is MatchToSampleCustomStimOptions stimulusOptions) {
                RectTransform rectTransform = _elements.stim.imagePanel;
                rectTransform.sizeDelta = new Vector2(275, 275);

                Vector3[] worldCorners = new Vector3[4];
                //Get the corners and convert tehm to their creen space positions
                //The order is bottom left, top left, top right, bottom right
                rectTransform.GetWorldCorners(worldCorners);

                Vector2 topLeft = RectTransformUtility.WorldToScreenPoint(null, worldCorners[0]);
                Vector2 bottomRight = RectTransformUtility.WorldToScreenPoint(null, worldCorners[2]);
                var width = bottomRight.x - topLeft.x;
                var widthProp = stimulusOptions.ImageWidth / width;
                var height = bottomRight.y - topLeft.y;
                var heightProp = stimulusOptions.ImageHeight / height;
                Vector2 currentSizeDelta = rectTransform.sizeDelta;
                Vector2 newSize = new Vector2((currentSizeDelta.x * widthProp), (currentSizeDelta.y * heightProp));
                rectTransform.sizeDelta = newSize;
            }
        }

        /// <summary>
        /// When showing, sets the mixer's "MasterVolume" parameter, starts the counter, then plays
        /// the clips one after another, each for its configured duration; cancellation ends the
        /// loop quietly. Hiding only deactivates the panel and leaves audio that is already playing
        /// alone.
        /// </summary>
        protected virtual async UniTask ShowStims(bool show) {
            _elements.stim?.imagePanel.gameObject.SetActive(show);
            if (show) {
                _elements.audioMixer.SetFloat("MasterVolume", _config.itemConfig.masterVolume);
                ChangeImageText().Forget();
                try {
                    foreach (MatchToSampleStimuliConfig stim in _config.itemConfig.trialConfig.stimulus) {
                        _elements.stim.audioClip =  stim.audioClip;
                        _elements.audioSource.clip = _elements.stim.audioClip;
                        _elements.audioSource.Play();
                        await UniTask.WaitForSeconds(stim.duration, cancellationToken:_cts.Token);
                    }
                } catch (OperationCanceledException) {
                    //We get canceled when the text is over
                }
            }
        
        }

        /// <summary>
        /// Stops sound and cancels the running loops before reporting done, so no clip or counter
        /// update outlives the trial; completion is immediate.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
            _elements.audioSource.Stop();
            EndTextUniTask();
            _feedbackDone = done;
            FeedbackDone();
        }

        /// <summary>
        /// The callback is nulled before it is invoked, so a repeated call invokes nothing.
        /// </summary>
        private void FeedbackDone() {
            Action<ITaskTrialFeedback> trialDelegate = _feedbackDone;
            _feedbackDone = null;
            trialDelegate?.Invoke(this);
        }

        private void EndTextUniTask() {
            _cts?.Cancel();
        }

        /// <summary>
        /// Writes 1, 2, ... into imageText as stimuli play. A single stimulus gets two steps of
        /// half its duration each: with duration 2 it shows "1" for 1, then "2" for 1. Otherwise
        /// each stimulus shows its number for its own duration, and the panel is hidden afterwards.
        /// </summary>
        protected async UniTask ChangeImageText() {
            try {
                var stimNumber = 0;
                if (_config.itemConfig.trialConfig.stimulus.Length == 1 ){
                    // Repeats one stim twice in this case
                    for (int currentStim = 0; currentStim <= _config.itemConfig.trialConfig.stimulus.Length; currentStim++)
                    {
                        stimNumber++;
                        _elements.stim.imageText.text = stimNumber.ToString() ;
                        Debug.Log(_config.itemConfig.trialConfig.stimulus[0].duration/2);
                        
                        await UniTask.WaitForSeconds(_config.itemConfig.trialConfig.stimulus[0].duration/2, cancellationToken: _cts.Token);
                    }
                }  else
                {
                    foreach (MatchToSampleStimuliConfig stim in _config.itemConfig.trialConfig.stimulus)
                    {
                        stimNumber++;
                        _elements.stim.imageText.text = stimNumber.ToString();
                        await UniTask.WaitForSeconds(stim.duration, cancellationToken: _cts.Token);
                    }
                }
                await ShowStims(false);
            } catch (OperationCanceledException) {
                Debug.Log("[MatchToSamplePracticeStimulusView] Trial finished before stim presented - canceling running UniTasks");
            }
        }

        /// <summary>
        /// DoPresent puts the counter back to "1" before the stimulus is shown.
        /// </summary>
        private void ResetImageText() {
            _elements.stim.imageText.text = "1";
        }



    }
    
    /// <summary>
    /// Per-trial settings built by the task; resizing happens only when stimulusOptions is
    /// MatchToSampleCustomStimOptions.
    /// </summary>
    public class MatchToSampleStimulusViewConfig : ITaskViewConfig {
        public ISimpleStimulusResponseStimulusOptions stimulusOptions { get; set; }
        public MatchToSampleItemConfig itemConfig;
        public MatchToSampleTimingConfig timingConfig;
    }
}
