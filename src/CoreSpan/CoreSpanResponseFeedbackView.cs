/*
 * Shows right/wrong squares for the numbers half (left) and letters half (right) of a span answer.
 * It then hides them and reports completion through the config's done callback, using timers.
 * ShowFeedback and NoFeedback both copy done into _feedbackDone and start two timed callbacks on
 * the elements' MonoBehaviour: one turns every square off, and the other calls ShowFeedbackDone.
 * The config must be set before either is called, since both read _config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseFeedbackView : GeneralTaskView
    {
        private CoreSpanResponseFeedbackViewElements _elements
        {
            get { return Elements as CoreSpanResponseFeedbackViewElements; }
        }
        private CoreSpanResponseFeedbackViewConfig _config
        {
            get { return Config as CoreSpanResponseFeedbackViewConfig; }
        }

        Action _feedbackDone;

        /// <summary>
        /// Only isNumbersCorrect and isLettersCorrect decide which squares appear; each side turns
        /// on exactly one of its correct or incorrect squares.
        /// </summary>
        public void ShowFeedback(bool isCorrect, bool isLettersCorrect, bool isNumbersCorrect, bool isTimeout)
        {
            _feedbackDone = _config.done;
            bool isSuccess = isCorrect && !isTimeout;
            bool isFailure = !isCorrect && !isTimeout;

            if(isNumbersCorrect)
            {
                _elements.feedbackSquareLeftCorrect.gameObject.SetActive(true);
            }
            else
            {
                _elements.feedbackSquareLeftIncorrect.gameObject.SetActive(true);
            }
            if(isLettersCorrect)
            {
                _elements.feedbackSquareRightCorrect.gameObject.SetActive(true);
            }
            else
            {
                _elements.feedbackSquareRightIncorrect.gameObject.SetActive(true);
            }
            // Cancels timers still pending from an earlier call on this MonoBehaviour, so a stale
            // done cannot fire into this round; the two timers below start afterwards and run side
            // by side.
            _elements.StopAllCoroutines();
            // Squares go off after feedbackLingerDuration seconds while completion waits for
            // feedbackTime; the two are independent, so done can fire before or after the squares
            // hide.
            RunFunctionAfterTime(_config.timingConfig.feedbackLingerDuration, TurnOffFeedbackSquare);
            RunFunctionAfterTime(_config.timingConfig.feedbackTime, ShowFeedbackDone);
        }
        double ConvertMillisecondsToSeconds(double milliseconds)
        {
            double seconds = milliseconds / 1000.0;

            return seconds;
        }
        double ConvertSecondsToMilliseconds(double seconds)
        {
            double milliseconds = seconds * 1000.0;

            return milliseconds;
        }
        void TurnOffFeedbackSquare()
        {
            _elements.feedbackSquareLeftCorrect.gameObject.SetActive(false);
            _elements.feedbackSquareLeftIncorrect.gameObject.SetActive(false);
            _elements.feedbackSquareRightCorrect.gameObject.SetActive(false);
            _elements.feedbackSquareRightIncorrect.gameObject.SetActive(false);
        }
        /// <summary>
        /// Clears the callback after invoking it, so a later timer firing cannot report completion
        /// a second time.
        /// </summary>
        public void ShowFeedbackDone()
        {
            _feedbackDone?.Invoke();
            _feedbackDone = null;
        }


        public void RunFunctionAfterTime(float timeInSeconds, Action callback)
        {
            _elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
        }

        /// <summary>
        /// The do-while waits at least one frame even for zero or negative times and compares
        /// against Time.time, which follows Unity's time scale. Example: called at Time.time 10.0
        /// with 0.5, the callback runs on the first frame where Time.time reaches 10.5.
        /// </summary>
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
        /// <summary>
        /// Path used when no squares should show: completion fires after a fixed 0.5 seconds, and
        /// pending timers are not cancelled first, unlike in ShowFeedback.
        /// </summary>
        public void NoFeedback()
        {
            _feedbackDone = _config.done;
            RunFunctionAfterTime(0.5f, TurnOffFeedbackSquare);
            RunFunctionAfterTime(0.5f, ShowFeedbackDone);
        }
    }
}
