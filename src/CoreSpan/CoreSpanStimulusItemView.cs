/*
 * Shows one stimulus string. When asked to highlight, it keeps the string visible for cueTime,
 * blanks it, waits betweenCueTime and then calls the caller's done callback. Timers run as
 * coroutines on the elements' MonoBehaviour, and each new timer stops any running one, so one wait
 * at most is pending per item.
 */
using System.Collections;
using UnityEngine;
using TaskPattern;
using System;

namespace CoreSpan
{
    public class CoreSpanStimulusItemView : GeneralTaskView
    {
        private CoreSpanStimulusItemViewElements _elements
        {
            get { return Elements as CoreSpanStimulusItemViewElements; }
        }
        private CoreSpanStimulusItemViewConfig _config
        {
            get { return Config as CoreSpanStimulusItemViewConfig; }
        }

        private Action _highlightDone;
        private CoreSpanStimulusItemTiming _timing;
        #region --------  Presentation

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            ShowStimTextStart();
            return false;
        }
        #endregion

        public void Show(bool show)
        {
            _elements.container.gameObject.SetActive(show);
        }
        /// <summary>
        /// When the config text is null, nothing is shown and highlightDone is not called, so a
        /// sequence waiting on it does not advance.
        /// </summary>
        public void Highlight(Action highlightDone, CoreSpanStimulusItemTiming timing)
        {
            _highlightDone = highlightDone;
            _timing = timing;
            if (_config.text != null)
            {
                HightlightStim();
            }
        }
        /// <summary>
        /// Runs when the cue time ends: blanks the text, then waits betweenCueTime before DelayDone
        /// calls the stored callback. Example: cueTime 1 and betweenCueTime 0.5 give about 1.5
        /// seconds from Highlight to done, rounded up to whole frames.
        /// </summary>
        void HightlightDone()
        {
            _elements.stimText.text = "";
            RunFunctionAfterTime(_timing.betweenCueTime, DelayDone);
        }
        void DelayDone()
        {
            _highlightDone?.Invoke();
        }

        void ShowStimTextStart()
        {
                _elements.stimText.text = _config.text;
                Transform textTransform = _elements.container;
        }
        void HightlightStim()
        {
            ShowStimTextStart();
            RunFunctionAfterTime(_timing.cueTime, HightlightDone);
        }
        /// <summary>
        /// StopAllCoroutines cancels any earlier wait on these elements, including one started by
        /// another view sharing them.
        /// </summary>
        public void RunFunctionAfterTime(float timeInSeconds, Action callback)
        {
            _elements.StopAllCoroutines();
            _elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
        }

        public IEnumerator TimedCoroutine(float timeInSeconds, Action callback)
        {
            float endTime = Time.time + timeInSeconds;

            do
            {
                yield return null;
            }
            while (Time.time < endTime);
            callback();
        }
    }
}
