/*
 * Views for an n-back trial, driven by a sequence through element keys. The stimulus view shows
 * the trial's picture on the "Stim" key and labels the block with its level. The response view
 * turns a match press into a response on the handle it receives from OnSequenceResponseNeeded. It
 * then shows trial feedback and calls back when that is over. Each view reads its config and scene
 * elements through typed casts of the base's Config and Elements. DoPresent clears the response
 * handle at the start of each showing.
 */
using System;
using CoreSequence;
using NewMuri;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreNBack
{
    /// <summary>
    /// Shows the trial's picture while "Stim" is shown, scaled by the stage's size, with the
    /// level of the block above it; plays the picture's sound when audio is on.
    /// </summary>
    public class CoreNBackStimulusView : GeneralTaskView
    {
        /// <summary>
        /// Cast on each read, giving null when the base holds another type, so every member below
        /// assumes the matching elements and config types.
        /// </summary>
        private CoreNBackStimulusViewElements _elements => Elements as CoreNBackStimulusViewElements;
        private CoreNBackStimulusViewConfig _config => Config as CoreNBackStimulusViewConfig;

        /// <summary>
        /// Resets the view for a trial. The picture's own visibility is left as it was until
        /// ShowElement or HideElement is called with "Stim".
        /// </summary>
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.backgroundImage.gameObject.SetActive(!_config.disableBackgroundImage);
            // Uniform scale: a stimSizeScale of 1.5 gives (1.5, 1.5, 1.5).
            _elements.stimImage.transform.localScale = Vector3.one * _config.stimSizeScale;
            // An nBack of 2 gives "2-back".
            _elements.levelText.text = _config.itemConfig.nBack + "-back";
            return false;
        }

        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        public override void ShowElement(string key, object content = null)
        {
            if (key != "Stim") return;
            // With no stimulus set the sprite becomes null, but the image is still turned on
            // below.
            _elements.stimImage.sprite = _config.stimulusSet?.GetSprite(_config.itemConfig.stimulus);
            _elements.stimImage.gameObject.SetActive(true);
            // The clip is looked up even when audio is off. It plays only when audio is on and the
            // set has a clip for this stimulus.
            AudioClip clip = _config.stimulusSet?.GetAudioClip(_config.itemConfig.stimulus);
            if (_config.enableAudio && clip != null)
            {
                _elements.audioSource.clip = clip;
                _elements.audioSource.Play();
            }
        }

        public override void HideElement(string key)
        {
            if (key != "Stim") return;
            // Only the picture is hidden; the container and the level text stay until DoDismiss.
            _elements.stimImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Per-trial settings for the stimulus view; stimSizeScale stays 1 unless it is set.
    /// </summary>
    public class CoreNBackStimulusViewConfig : ITaskViewConfig
    {
        /// <summary>
        /// Supplies nBack for the level label and stimulus for the sprite and clip lookups.
        /// </summary>
        public CoreNBackItemConfig itemConfig;
        public CoreNBackStimulusSet stimulusSet;
        public float stimSizeScale = 1f;
        public bool disableBackgroundImage;
        public bool enableAudio;
    }

    public class CoreNBackStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Image backgroundImage;
        public Image stimImage;
        public TMP_Text levelText;
        public AudioSource audioSource;
    }

    /// <summary>
    /// The match button (or the Space key) answers "same as n back" while "Resp" is shown. After
    /// each answer a green or red square shows for the linger time, and the standard feedback for
    /// the feedback time when it is on.
    /// </summary>
    public class CoreNBackResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        /// <summary>
        /// Handle for the current trial's answer. It is null outside a response step, or when the
        /// step's response type is not int.
        /// </summary>
        private ISequenceResponseHandle<int> responseHandle;
        /// <summary>
        /// Callback of the feedback in progress, held until FeedbackDone hands it back exactly
        /// once.
        /// </summary>
        private Action<ITaskTrialFeedback> _feedbackDone;

        private CoreNBackResponseViewElements _elements => Elements as CoreNBackResponseViewElements;
        private CoreNBackResponseViewConfig _config => Config as CoreNBackResponseViewConfig;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            // The Space key presses the match button as well as a click does. The button stays off
            // until an element is shown.
            _elements.matchButton.SetKeyInput(KeyCode.Space, false);
            _elements.matchButton.SetButtonActive(false);
            // Dropping the old handle keeps a press from answering a previous trial's step.
            responseHandle = null;
            return false;
        }

        protected override void AddListeners()
        {
            // Clearing first keeps repeated calls from registering MatchPressed twice.
            RemoveListeners();
            _elements.matchButton.clickEventWithRef.AddListener(MatchPressed);
        }

        protected override void RemoveListeners()
        {
            // Removes every listener on the event, not only MatchPressed.
            _elements.matchButton.clickEventWithRef.RemoveAllListeners();
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            // A handle of any type other than int casts to null, so presses are dropped for such a
            // step.
            this.responseHandle = responseHandle as ISequenceResponseHandle<int>;
        }

        /// <summary>
        /// Reacts to any key, not only "Resp"; HideElement does the same.
        /// </summary>
        public override void ShowElement(string key, object content = null)
        {
            _elements.matchButton.SetButtonActive(true);
        }

        public override void HideElement(string key)
        {
            _elements.matchButton.SetButtonActive(false);
        }

        /// <summary>Presses before the response is asked for are dropped.</summary>
        private void MatchPressed(GeneralResponseButton button)
        {
            // A press answers with the value 1, together with the button's own response and start
            // times.
            responseHandle?.RespondWithResponseAndStartTime(1, button.ResponseTime, button.ResponseTimeHardware, button.StartTime, button.StartTimeHardware);
            // Turned off so that the trial takes only one press.
            _elements.matchButton.SetButtonActive(false);
        }

        /// <summary>
        /// The wait is the longer of the feedback times that are switched on. For example, a square
        /// with linger 0.5 plus standard feedback with feedbackTime 1 waits 1, and the square hides
        /// itself at 0.5. With both off, done runs after a zero delay. properties must be
        /// CoreNBackFeedbackProperties, or the cast throws.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            var feedback = (CoreNBackFeedbackProperties)properties;
            float wait = 0;
            if (_config.showFeedbackSquare)
            {
                _elements.feedbackSquare.color = feedback.isCorrect ? Color.green : Color.red;
                _elements.feedbackSquare.gameObject.SetActive(true);
                RunAfterDelay(_config.timingConfig.feedbackLingerDuration, () => _elements.feedbackSquare.gameObject.SetActive(false));
                wait = _config.timingConfig.feedbackLingerDuration;
            }
            if (_config.showStandardFeedback)
            {
                _elements.feedback.ShowElement(feedback.isCorrect, MuriFeedbackEmoji.ThumbsUpDown);
                _elements.feedbackText.text = feedback.isCorrect ? "Correct" : "Incorrect";
                _elements.feedbackText.gameObject.SetActive(true);
                wait = Math.Max(wait, _config.timingConfig.feedbackTime);
            }
            RunAfterDelay(wait, FeedbackDone);
        }

        private void FeedbackDone()
        {
            // Hides the standard feedback; the square is hidden by its own timer.
            _elements.feedback.HideElements();
            _elements.feedbackText.gameObject.SetActive(false);
            // The field is cleared before the callback runs, so a new feedback started from inside
            // that callback keeps its own callback.
            var done = _feedbackDone;
            _feedbackDone = null;
            done?.Invoke(this);
        }
    }

    public class CoreNBackResponseViewConfig : ITaskViewConfig
    {
        /// <summary>The trial's picture, for a response view that shows it itself (the n-back game).</summary>
        public CoreNBackItemConfig itemConfig;
        /// <summary>
        /// Durations for the square (feedbackLingerDuration) and for the standard feedback
        /// (feedbackTime).
        /// </summary>
        public CoreNBackTimingConfig timingConfig;
        public bool showFeedbackSquare;
        public bool showStandardFeedback;
    }

    public class CoreNBackResponseViewElements : GeneralTaskResponseViewElements
    {
        public GeneralResponseButton matchButton;
        public Image feedbackSquare;
        public MuriFeedbackViewElements feedback;
        public TMP_Text feedbackText;
    }

    /// <summary>isTimeout (no press) is kept apart from isCorrect.</summary>
    public class CoreNBackFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public CoreNBackTimingConfig timingConfig;
    }
}
