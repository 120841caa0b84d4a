/*
 * Shows a trial's response buttons, records when input opened and which button was chosen first,
 * and plays correct or incorrect feedback. Button i is set up from responseConfigs[i], using its
 * BottomButton when position is "bottom" and its top Button otherwise. DoPresent stamps the start
 * times and opens input. TappedButton records the choice and time, closes input and then defers to
 * the base view. PresentTrialFeedback hides the buttons, shows feedback for feedbackDuration when
 * allowed, and calls the done callback once. The getters let MuriMultiResponder read the recorded
 * values.
 */
using System;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewMuriMulti
{
    public class MuriMultiResponseView : GeneralTaskResponseView, ITaskTrialFeedback, IMuriMultiResponderSource
    {
        /// <summary>
        /// Held from PresentTrialFeedback until PresentTrialFeedbackDone, which clears it so the
        /// callback runs only once.
        /// </summary>
        protected Action<ITaskTrialFeedback> _trialFeedbackDone;
        private double firstResponseTime = 0;
        private double responseTime;
        
        private double responseStartTime = 0;
        private double probeResponseStartTime = 0;
        private int firstResponse;
        
        private MuriMultiResponseViewElements _elements => Elements as MuriMultiResponseViewElements;
        private MuriMultiResponseViewConfig _config => Config as MuriMultiResponseViewConfig;
        /// <summary>
        /// Gates key presses that arrive through TapButton. It is true from DoPresent until the
        /// first tap or the start of feedback.
        /// </summary>
        public bool keyboardFeedback;

        
        protected override bool DoPresent()
        {
            // Both start stamps read the clock at presentation; the logger's reaction time is
            // measured from responseStartTime.
            responseStartTime = Epoch.Time;
            probeResponseStartTime = Epoch.Time;
            _elements.container.gameObject.SetActive(true);
            ShowButtons(true);
            EnableButtons(true);
            keyboardFeedback = true;
            return false;
        }

        protected override void AddListeners()
        {
            // Clearing first keeps repeated calls from stacking duplicate click handlers.
            RemoveListeners();
            UnityEngine.Debug.Log(_elements.ResponseButtons.Count);
            // responseConfigs is indexed in step with ResponseButtons, so it needs at least as
            // many entries.
            for (int i = 0; i < _elements.ResponseButtons.Count; i++)
            {
                var index = i;
                _elements.ResponseButtons[i].SetResponseView(this);
                // Buttons report 1-based indexes, so the third button reports 3.
                _elements.ResponseButtons[i].Index = i+1;
                // index is a fresh local in each loop pass, so every closure below captures its
                // own 1-based value.
                index = _elements.ResponseButtons[i].Index;

                if (_config.itemConfig.responseConfigs[i].position == "bottom")
                {
                    _elements.ResponseButtons[i].Button.gameObject.SetActive(false);
                    _elements.ResponseButtons[i].BottomButton.gameObject.SetActive(true);
                    _elements.ResponseButtons[i].BottomButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text =
                        _config.itemConfig.responseConfigs[i].label;
                    // The image child is shown only when this response has a sprite.
                    _elements.ResponseButtons[i].BottomButton.GetComponentInChildren<UnityEngine.UI.Image>().transform
                        .GetChild(0).gameObject.SetActive(_config.itemConfig.responseConfigs[i].sprite != null ? true : false);
            
                    _elements.ResponseButtons[i].BottomButton.transform.GetChild(0).gameObject
                        .GetComponentInChildren<UnityEngine.UI.Image>(true).sprite = _config.itemConfig.responseConfigs[i].sprite;
                 
                    // Mouse clicks call TappedButton directly and skip the keyboardFeedback check;
                    // it is EnableButtons(false) turning off the Button component that stops later
                    // clicks.
                    _elements.ResponseButtons[i].BottomButton.onClick.AddListener(() => { TappedButton(index);});
                }
                else
                {
                    _elements.ResponseButtons[i].Button.gameObject.SetActive(true);
                    _elements.ResponseButtons[i].BottomButton.gameObject.SetActive(false);
                    _elements.ResponseButtons[i].Button.GetComponentInChildren<TMPro.TextMeshProUGUI>().text =
                        _config.itemConfig.responseConfigs[i].label;
                    _elements.ResponseButtons[i].Button.GetComponentInChildren<UnityEngine.UI.Image>().transform
                        .GetChild(0).gameObject.SetActive(_config.itemConfig.responseConfigs[i].sprite != null ? true : false);
            
                    _elements.ResponseButtons[i].Button.transform.GetChild(0).gameObject
                        .GetComponentInChildren<UnityEngine.UI.Image>(true).sprite = _config.itemConfig.responseConfigs[i].sprite;
                 
                    _elements.ResponseButtons[i].Button.onClick.AddListener(() => { TappedButton(index);});
                }

                
            }
        }

        protected override void RemoveListeners()
        {
            for (int i = 0; i < _elements.ResponseButtons.Count; i++)
            {
                // Uses the same position rule as AddListeners, so only the button that received
                // listeners is cleared.
                if (_config.itemConfig.responseConfigs[i].position == "bottom")
                {
                    _elements.ResponseButtons[i].BottomButton.onClick.RemoveAllListeners();
                }
                else
                {
                    _elements.ResponseButtons[i].Button.onClick.RemoveAllListeners();
                }
                    
            }
        }

        /// <summary>
        /// Only the button that matches the position is toggled; the other variant keeps the state
        /// AddListeners gave it.
        /// </summary>
        private void ShowButtons(bool show)
        {
            for (int i = 0; i < _elements.ResponseButtons.Count; i++)
            {
                if (_config.itemConfig.responseConfigs[i].position == "bottom")
                {
                    _elements.ResponseButtons[i].BottomButton.gameObject.SetActive(show);
                }
                else
                {
                    _elements.ResponseButtons[i].Button.gameObject.SetActive(show);
                }
                
            }
        }

        private void EnableButtons(bool enable)
        {
            for (int i = 0; i < _elements.ResponseButtons.Count; i++)
            {
                if (_config.itemConfig.responseConfigs[i].position == "bottom")
                {
                    _elements.ResponseButtons[i].BottomButton.enabled = enable;
                }
                else
                {
                    _elements.ResponseButtons[i].Button.enabled = enable;
                }
            }
        }

        protected override void TappedButton(int index)
        {
            // firstResponse stores the 1-based index. firstResponseTime and responseTime get the
            // same clock reading.
            firstResponse = index;
            firstResponseTime = Epoch.Time;
            responseTime = Epoch.Time;
            // Closes key input before the base handling runs, so a second key press cannot record
            // over this one.
            keyboardFeedback = false;
            EnableButtons(false);
            // The base call comes last, so the recorded values are already set when it runs.
            base.TappedButton(index);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _trialFeedbackDone = done;
            keyboardFeedback = false;
            EnableButtons(false);
            ShowButtons(false);
            // properties must be a MuriMultiFeedbackProperties, because the cast throws otherwise.
            var trialFeedbackProperties = (MuriMultiFeedbackProperties) properties;
            var canShowFeedback = _config.feedbackSettings.ShouldShowFeedback(trialFeedbackProperties.isCorrect);

            // Feedback is shown only if the duration is above 0.00001 and the settings allow it
            // for this outcome. With a duration of 0, done is called at once. The single &
            // evaluates both sides.
            if (_config.timingConfig.feedbackDuration > 0.00001f & canShowFeedback)
            {
                _elements.feedback.ShowElement(trialFeedbackProperties.isCorrect, _config.feedbackSettings.Emoji);
                RunAfterDelay(_config.timingConfig.feedbackDuration, PresentTrialFeedbackDone);
            }
            else
            {
                PresentTrialFeedbackDone();
            }
        }
        
        private void PresentTrialFeedbackDone()
        {
            // Hides the feedback and then invokes and clears the callback, so the next trial
            // starts with no callback held.
            _elements.feedback.HideElements();
            _trialFeedbackDone?.Invoke(this);
            _trialFeedbackDone = null;
        }
        
        public void TapButton(int index)
        {
            // Key presses count only while input is open.
            if (keyboardFeedback)
            {
                TappedButton(index);
            }
        }

        public double GetFirstResponseTime()
        {
            return firstResponseTime;
        }
        
        public double GetResponseTime()
        {
            return responseTime;
        }

        public double GetResponseStartTime()
        {
            return responseStartTime;
        }

        public double GetProbeResponseStartTime()
        {
            return probeResponseStartTime;
        }

        public int GetFirstResponse()
        {
            return firstResponse;
        }
    }
}
