/*
 * Collects a two-part answer, numbers first and then letters, through an on-screen keyboard and
 * hands it back to the sequence that requested it. PreparePresent builds a feedback view.
 * DoPresent sets up the keyboard and its callbacks. ShowElement opens the number pad and stamps
 * the start time. The keyboard's done callback moves from numbers to letters and then ends the
 * response. Typed text builds up in _fullInput, which GetResponse returns and empties. After the
 * answer, PresentTrialFeedback waits through the feedback view's no-feedback path and then clears
 * the inputs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TaskPattern;
using CoreSequence;


namespace CoreSpan
{
    public class CoreSpanResponseView : GeneralTaskResponseView, ITaskTrialFeedback, ICoreSpanResponseSource
    {
        double _responseStartTime = 0;
        public double ResponseStartTime
        {
            get { return _responseStartTime; }
        }
        double _responseSubmitTime = 0;
        public double ResponseSubmitTime
        {
            get { return _responseSubmitTime; }
        }
        /// <summary>
        /// Numbers text followed by letters text, appended as each keyboard phase ends; numbers
        /// "42" and letters "AB" give "42AB".
        /// </summary>
        private string _fullInput = "";

        private CoreSpanResponseViewElements _elements
        {
            get { return Elements as CoreSpanResponseViewElements; }
        }
        private CoreSpanResponseViewConfig _config
        {
            get { return Config as CoreSpanResponseViewConfig; }
        }
        protected CoreSpanResponseFeedbackView _feedbackView;
        protected Action<ITaskTrialFeedback> _trialFeedbackDone;
        public ICoreSpanResponseViewDelegate viewDelegate;
        private ISequenceResponseHandle<int> responseHandle;

        /// <summary>
        /// Reading the response empties the buffer, so a second call before new input returns an
        /// empty string.
        /// </summary>
        public string GetResponse()
        {
            string response = _fullInput;
            _fullInput = "";
            return response;
        }

        /// <summary>
        /// Joins each item's letter/number string in list order, skipping nulls, and logs the
        /// result. This is list order, not presentOrder, so it can differ from the order in which
        /// the targets were shown.
        /// </summary>
        public string GetSequence()
        {
            string sequence = "";
            foreach(CoreSpanItemConfig config in _config.itemConfig.itemConfigs)
            {
                if(config.configuredLetterNumberString != null)
                {
                    sequence += config.configuredLetterNumberString;
                }
            }
            Debug.Log(sequence);
            return sequence;
        }

        #region --------  Presentation Sequence Management

        /// <summary>
        /// The cast keeps the handle only when T is int; for any other T the field becomes null,
        /// and EndResponse calls Respond on it without a null check.
        /// </summary>
        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            this.responseHandle = responseHandle as ISequenceResponseHandle<int>;
        }
        protected override void PreparePresent()
        {
            base.PreparePresent();
            CreateResponseFeedback();
        }
        /// <summary>
        /// Applies the backspace limit and rewires the done and input callbacks on every present;
        /// both input boxes stay hidden until ShowElement opens them.
        /// </summary>
        protected override bool DoPresent()
        {
            _elements.keyboard.Config(_config.responseBackSpaceLimit);
            _elements.container.gameObject.SetActive(true);
            _selectedButtonNum = -1;
            _elements.numbersContainer.gameObject.SetActive(false);
            _elements.lettersContainer.gameObject.SetActive(false);
            _elements.keyboard.doneCallback = KeyboardDone;
            _elements.keyboard.inputUpdateCallback = KeyboardInputUpdate;
            return false;
        }
        /// <summary>
        /// Ending the numbers phase keeps its text and opens the letters pad, while ending the
        /// letters phase finishes the response; any other keyboard status is ignored.
        /// </summary>
        void KeyboardDone()
        {
            if(_elements.keyboard.status == CoreSpanLetterNumberKeyboard.KeyboardStatus.OpenNumbers)
            {
                _fullInput += _elements.keyboard.text;
                _elements.keyboard.OpenLetters();
            }
            else if(_elements.keyboard.status == CoreSpanLetterNumberKeyboard.KeyboardStatus.OpenLetters)
            {
                EndResponse();
            }
        }
        /// <summary>
        /// Mirrors the keyboard's current text into whichever input box matches the open pad.
        /// </summary>
        void KeyboardInputUpdate()
        {
            if(_elements.keyboard.status == CoreSpanLetterNumberKeyboard.KeyboardStatus.OpenNumbers)
            {
                _elements.numbersInput.text = _elements.keyboard.text;
            }
            else if(_elements.keyboard.status == CoreSpanLetterNumberKeyboard.KeyboardStatus.OpenLetters)
            {
                _elements.lettersInput.text = _elements.keyboard.text;
            }
        }
        void ResetResponse()
        {
            _elements.numbersInput.text = "";
            _elements.lettersInput.text = "";
            _elements.numbersContainer.gameObject.SetActive(false);
            _elements.lettersContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Removing first keeps repeated calls from stacking click handlers; the single button
        /// always reports index 0.
        /// </summary>
        protected override void AddListeners()
        {
            RemoveListeners();
            _elements.button.onClick.AddListener(() => {TappedButton(0); });
            EnableButtons(true);
        }
        protected override void RemoveListeners()
        {
            _elements.button.onClick.RemoveAllListeners();
            EnableButtons(false);
        }
        void EnableButtons(bool enable)
        {
            _elements.button.enabled = enable;
        }

        /// <summary>
        /// Buttons are disabled before the base handles the tap, so further taps are ignored until
        /// AddListeners runs again.
        /// </summary>
        protected override void TappedButton(int index)
        {
            EnableButtons(false);
            base.TappedButton(index);
        }
        public void SetResponseStartTime()
        {
            _responseStartTime = RALNOFEN.Utility.Epoch.Time;
        }
        public void SetResponseSubmitTime()
        {
            _responseSubmitTime = RALNOFEN.Utility.Epoch.Time;
        }
        /// <summary>
        /// Stamps the submit time before closing, then appends the letters text and responds 0 on
        /// the stored handle; RequestAbort responds -1 instead.
        /// </summary>
        void EndResponse()
        {
            SetResponseSubmitTime();
            _fullInput += _elements.keyboard.text;
            _elements.keyboard.Close();
            responseHandle.Respond(0);
        }

        /// <summary>
        /// Reuses one feedback view across trials but resets its elements and config each time,
        /// pointing done at PresentTrialFeedbackDone.
        /// </summary>
        void CreateResponseFeedback()
        {
            if(_feedbackView == null)
            {
                _feedbackView = new CoreSpanResponseFeedbackView();
            }
            _feedbackView.SetElements(_elements.feedbackSquares);
            _feedbackView.SetConfig(new CoreSpanResponseFeedbackViewConfig()
            {
                stimView = viewDelegate,
                timingConfig = _config.timingConfig,
                done = PresentTrialFeedbackDone
            });
        }

        #region   ------- Feedback
        /// <summary>
        /// Takes the no-feedback path whatever the properties are; done is called about 0.5 seconds
        /// later through PresentTrialFeedbackDone.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _trialFeedbackDone = done;
            _feedbackView.NoFeedback();
        }
        /// <summary>
        /// Clears the stored callback after calling it, then blanks both input boxes and hides
        /// their containers for the next trial.
        /// </summary>
        void PresentTrialFeedbackDone()
        {
            _trialFeedbackDone?.Invoke(this);
            _trialFeedbackDone = null;
            ResetResponse();
        }

        #endregion

        /// <summary>
        /// Ignores key and content: any shown element opens both input boxes and the number pad and
        /// marks the response start time.
        /// </summary>
        public override void ShowElement(string key, object content = null)
        {
            _elements.numbersContainer.gameObject.SetActive(true);
            _elements.lettersContainer.gameObject.SetActive(true);
            _elements.keyboard.OpenNumbers();
            SetResponseStartTime();
        }

        public override void HideElement(string key)
        {
            _elements.numbersContainer.gameObject.SetActive(false);
            _elements.lettersContainer.gameObject.SetActive(false);
            _elements.keyboard.Close();
        }

        /// <summary>
        /// Uses null-conditional calls because the handle is null if no response was requested or T
        /// was not int.
        /// </summary>
        protected override void RequestAbort (AbortRequest abortRequest)
		{
			responseHandle?.SetAbortRequest (abortRequest);
			responseHandle?.Respond (-1);
		}

        /// <summary>
        /// Maps tutorial event ids to keyboard presses. "tapBackspace" and "tapDone" are matched
        /// first; any other id starting with "tap" presses its fourth character in upper case, so
        /// "tap7" presses '7' and "tapq" presses 'Q'. An id of just "tap" has no fourth character
        /// and throws.
        /// </summary>
        public override void HandleSequenceEvent(ISequenceEvent e)
        {
            if(e.Id == "tapBackspace")
            {
                _elements.keyboard.TutorialPressBackspace();
            }
            else if(e.Id == "tapDone")
            {
                _elements.keyboard.TutorialPressDone();
            }
            else if(e.Id.StartsWith("tap"))
            {
                _elements.keyboard.TutorialPressKey(char.ToUpper(e.Id[3]));
            }
        }
        #endregion
    }
}
