/*
 * Drives the two response buttons of a reading trial. When presented, it shows its container,
 * resets the sentence index, restores the stimulus font size if an earlier trial shrank it, and
 * fills in the button labels. Tapping A stamps an epoch response time and answers the pending
 * sequence response handle. Tapping B moves the stimulus text to the next sentence of the stimulus
 * set, 10 points smaller each time. Trial feedback finishes immediately.
 */
using System;
using RALNOFEN.Utility;
using Tobii.Research;
using TaskPattern;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MNRead
{
    public class MNReadResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        private MNReadNewResponseViewElements _elements => Elements as MNReadNewResponseViewElements;
        private MNReadResponseViewConfig _config => Config as MNReadResponseViewConfig;

        /// <summary>
        /// Epoch time of the latest tap on A, which MNReadResponder reads through ResponseTime.
        /// </summary>
        private double _responseTime;

        protected Action<ITaskTrialFeedback> _trialFeedbackDone;

        public double ResponseTime => _responseTime;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            // Per-trial state is reset on every presentation, so each trial starts again at
            // sentence 0.
            _selectedButtonNum = -1;
            sentence_index = 0;
            // _baseFontSize stays -1 until the first NextSentence call stores the original size,
            // so the size is only restored after a trial has actually shrunk it.
            if (_baseFontSize >= 0)
            {
                MNReadNewStimulusViewElements stimElements = _elements.GetComponentInParent<MNReadNewTaskViewElements>().StimulusViewElements as MNReadNewStimulusViewElements;
                stimElements.stimText.fontSize = _baseFontSize;
            }
            _elements.responseAText.text = _config.itemConfig.responseAText;
            _elements.responseBText.text = _config.itemConfig.responseBText;

            return false;
        }

        protected override void AddListeners()
        {
            // Old handlers are removed first, so calling this more than once does not stack
            // duplicate click handlers.
            RemoveListeners();
            _elements.responseAButton.onClick.AddListener(() => TappedButton(0));

            MNReadNewStimulusViewElements stimElements = _elements.GetComponentInParent<MNReadNewTaskViewElements>().StimulusViewElements as MNReadNewStimulusViewElements;
			// B gets a handler only if another sentence remains when listeners are added. For
			// example, with 3 sentences at index 0, 0 < 2 and B is wired; with a single sentence B
			// has no handler.
			if (sentence_index < stimElements.stimulus.sentences.Length - 1)	            
				_elements.responseBButton.onClick.AddListener(() => NextSentence());
        }

        protected override void RemoveListeners()
        {
            _elements.responseAButton.onClick.RemoveAllListeners();
            _elements.responseBButton.onClick.RemoveAllListeners();
        }

        private void EnableButtons(bool enable)
        {
            _elements.responseAButton.enabled = enable;
            _elements.responseBButton.enabled = enable;
        }

        protected override void TappedButton(int index)
        {
            // The time is captured before the base call so that it marks the moment of the tap.
            _responseTime = Epoch.Time;

            base.TappedButton(index);
            // The handle is cleared after it answers, so a second tap does not answer again. With
            // no pending handle, the tap records a time but answers nothing.
            _responseHandle?.RespondWithResponseTime(index, _responseTime);
            _responseHandle = null;
        }

        private CoreSequence.ISequenceResponseHandle<int> _responseHandle;

        /// <summary>
        /// The trial's "Response" step waits on this handle; the tap on A answers it.
        /// </summary>
        public override void OnSequenceResponseNeeded<T>(string key, CoreSequence.ISequenceResponseHandle<T> responseHandle)
        {
            // The cast gives null for handles whose type is not int, and in that case taps answer
            // nothing.
            _responseHandle = responseHandle as CoreSequence.ISequenceResponseHandle<int>;
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties,
            Action<ITaskTrialFeedback> done)
        {
            // Feedback finishes at once: the callback is stored and then invoked straight away.
            _feedbackDone = done;
            FeedbackDone();
        }

        private Action<ITaskTrialFeedback> _feedbackDone;

        private void FeedbackDone()
        {
            // The callback is copied and cleared before it is invoked, so it runs at most once
            // even if it causes feedback to be presented again.
            var closure = _feedbackDone;
            _feedbackDone = null;
            closure?.Invoke(this);
        }

        private int sentence_index = 0;
        /// <summary>
        /// -1 means no base font size has been stored yet.
        /// </summary>
        private float _baseFontSize = -1;
        private void NextSentence()
		{
            sentence_index += 1;

            MNReadNewStimulusViewElements stimElements = _elements.GetComponentInParent<MNReadNewTaskViewElements>().StimulusViewElements as MNReadNewStimulusViewElements;
            // Once the index passes the last sentence, the text and font stay as they were.
            if (sentence_index >= stimElements.stimulus.sentences.Length)
			{
                Debug.Log("Out of sentences");
                return;
			}

            // The original size is saved only on the first step away from sentence 0, before any
            // shrinking. With a size of 60 the steps give 50, then 40, and the size never goes
            // below 5.
            if (sentence_index == 1)
                _baseFontSize = stimElements.stimText.fontSize;
            stimElements.stimText.fontSize -= 10;
            stimElements.stimText.fontSize = Mathf.Max(stimElements.stimText.fontSize, 5);
            // A sentence with no font keeps the font currently on the text.
            stimElements.stimText.font = stimElements.stimulus.sentences[sentence_index].font ?? stimElements.stimText.font;
            stimElements.stimText.text = stimElements.stimulus.sentences[sentence_index].SentenceString;
        }
    }

    /// <summary>
    /// Response view settings, built by MNReadTask for each trial; itemConfig supplies the button
    /// labels.
    /// </summary>
    public class MNReadResponseViewConfig : ITaskViewConfig
    {
        public MNReadTimingConfig timingConfig;
        public MNReadItemConfig itemConfig;

        public int responseBackSpaceLimit;
    }
}
