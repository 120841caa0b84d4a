/*
 * Draws each Stroop stimulus and runs its timing. DoPresent shows the container, then either waits
 * the item's blank duration or shows the stimuli at once. ShowStims records the onset and draws a
 * single label or a flanker row; HideLabelAfterDelay later applies the second label and background
 * colors and calls PresentDone. All delays share one CoreTimer, and the _cancelled flag set when
 * feedback starts stops a pending delay from drawing afterwards.
 */
using System;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using CoreTP;
using Cysharp.Threading.Tasks;
using RALNOFEN.Utility;
using MoreMountains.Feedbacks;
using JALVOTIA.Core;

namespace NewDmccStroop
{
    public class DmccStroopStimulusView : TaskPattern.GeneralTaskView, ITaskTrialFeedback
    {

        private DmccStroopStimulusViewElements _elements { get { return Elements as DmccStroopStimulusViewElements; } }
        public DmccStroopStimulusViewConfig _config { get { return Config as DmccStroopStimulusViewConfig; } }
        /// <summary>
        /// Epoch time taken in ShowStims when the stimuli appear, so any blank period is not
        /// counted.
        /// </summary>
        private double stimPresentationTime;
        /// <summary>
        /// Reset on each DoPresent. CancelDelayTimer sets it so that awaits resuming after feedback
        /// stop before touching the views.
        /// </summary>
        private bool _cancelled;
        private CoreTimer _delayTimer;
        Action<ITaskTrialFeedback> _timeoutFeedbackDone;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            _cancelled = false;
            // Activates the stimulus container while the focus and background stay hidden during
            // the blank period.
            ShowFocus(false);
            if (_config.itemConfig.DatasetItem.blankDuration > 0)
            {
                ShowBlank().Forget();
            }
            else
            {
                ShowStims();
            }

            // Returns true even when the stimuli appear only after the blank; completion is
            // reported later through PresentDone.
            return true;
        }

        protected override bool DoDismiss()
        {
            HideStims();
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        private async UniTask<bool> ShowBlank()
        {
            var timer = DelayTimer();
            await timer.StartDelay(_config.itemConfig.DatasetItem.blankDuration);
            // Feedback may have started during the blank; in that case no stimulus is drawn.
            if (_cancelled) { return true; }
            ShowStims();
            return true;
        }

        private void ShowStims()
        {
            stimPresentationTime = Epoch.Time;

            // A single flanker-typed value anywhere in the list switches the whole item to the
            // flanker layout and skips the single-label setup below.
            foreach (DmccStroopDataSetStimulusItem item in _config.itemConfig.StimulusValues)
            {
                if (item.Type.Contains("flanker"))
                {
                    ShowFlankers();
                    HideLabelAfterDelay().Forget();
                    return;
                }
            }

            _elements.stimA.FlankersContainer.gameObject.SetActive(false);
            _elements.stimA.BackgroundImage.gameObject.SetActive(_config.itemConfig.ShowBackground);
            // Phase-one colors come from index 0 of the color lists; HideLabelAfterDelay may
            // switch to index 1.
            _elements.stimA.BackgroundImage.color = _config.itemConfig.StimulusBackgroundColors[0];
            _elements.stimA.container.gameObject.SetActive(true);
            _elements.stimA.label.gameObject.SetActive(true);

            _elements.stimA.label.text = _config.itemConfig.StimulusValues[0].Label;
            _elements.stimA.label.color = _config.itemConfig.StimulusLabelColor[0];

            HideLabelAfterDelay().Forget();

            // Standard label (not a flanker, where there can be more than one label)
            ShowStandardLabel();
        }

        private void ShowStandardLabel()
        {
            UnityEngine.Debug.Log($"standard label delay: {_config.itemConfig.timingConfig.stimPart1Delay}\n");
        }


        /// <summary>
        /// A value whose type contains "center" clones the center prefab, tints it with background
        /// color 0 and keeps it in StimulusFlankerImage so the later recolor reaches it. Each
        /// "flanker" value clones one prefab per Before and After entry, tinted by looking up its
        /// Background key in the dataset item's ColorDict. A type containing both words does both.
        /// </summary>
        public void ShowFlankers()
        {

            _elements.stimA.FlankersContainer.gameObject.SetActive(true);

            for (int i = 0; i < _config.itemConfig.StimulusValues.Count; i++)
            {
                if (_config.itemConfig.StimulusValues[i].Type.Contains("center"))
                {
                    GameObject gameObject = null;
                    gameObject = UnityEngine.Object.Instantiate(_elements.stimA.FlankerCenter, _elements.stimA.FlankersContainerCenter);
                    gameObject.GetComponent<Image>().color = _config.itemConfig.StimulusBackgroundColors[0];
                    _elements.stimA.StimulusFlankerImage = gameObject.GetComponent<Image>();
                }

                if (_config.itemConfig.StimulusValues[i].Type.Contains("flanker"))
                {
                    foreach (Flanker f in _config.itemConfig.StimulusValues[i].Before)
                    {
                        GameObject gameObject = null;
                        gameObject = UnityEngine.Object.Instantiate(_elements.stimA.Flankers, _elements.stimA.FlankersContainerBefore);
                        Color color = _config.itemConfig.DatasetItem.ColorDict[f.Background];
                        gameObject.GetComponent<Image>().color = color;
                    }

                    foreach (Flanker f in _config.itemConfig.StimulusValues[i].After)
                    {
                        GameObject gameObject = null;
                        gameObject = UnityEngine.Object.Instantiate(_elements.stimA.Flankers, _elements.stimA.FlankersContainerAfter);
                        Color color = _config.itemConfig.DatasetItem.ColorDict[f.Background];
                        gameObject.GetComponent<Image>().color = color;
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the delay in the second stimulus value's OptTiming, or zero when there is no
        /// second value or it has no timing. It then redraws the label and moves to phase-two
        /// colors. Example: label colors [A, B] and backgrounds [C, D] show A on C, then B on D;
        /// single-entry lists keep phase one. PresentDone runs only if feedback did not cancel the
        /// wait.
        /// </summary>
        private async UniTask<bool> HideLabelAfterDelay()
        {
            float _ = _config.itemConfig.timingConfig.stimulusDuration;
            float flankerDelay = 0;

            if (_config.itemConfig.StimulusValues.Count > 1 && _config.itemConfig.StimulusValues[1].OptTiming != null)
            {
                flankerDelay = _config.itemConfig.StimulusValues[1].OptTiming.delay;
            }
            var timer = DelayTimer();
            await timer.StartDelay(flankerDelay);
            if (_cancelled) { return true; }

            _elements.stimA.BackgroundImage.gameObject.SetActive(_config.itemConfig.ShowBackground);
            _elements.stimA.label.color = _config.itemConfig.StimulusLabelColor[0];
            _elements.stimA.label.text = _config.itemConfig.StimulusValues[0].Label;

            if (_config.itemConfig.StimulusLabelColor.Count > 1)
            {
                _elements.stimA.label.color = _config.itemConfig.StimulusLabelColor[1];
            }

            if (_config.itemConfig.StimulusBackgroundColors.Count > 1)
            {
                _elements.stimA.BackgroundImage.color = _config.itemConfig.StimulusBackgroundColors[1];

                // StimulusFlankerImage is assigned by ShowFlankers for a center value; that center
                // image then takes the phase-two background color too.
                if (_elements.stimA.StimulusFlankerImage != null)
                {
                    _elements.stimA.StimulusFlankerImage.color = _config.itemConfig.StimulusBackgroundColors[1];
                }
            }

            PresentDone();
            return true;
        }

        private void HideStims()
        {
            DeleteFlankersFromContainer(_elements.stimA.FlankersContainerBefore);
            DeleteFlankersFromContainer(_elements.stimA.FlankersContainerCenter);
            DeleteFlankersFromContainer(_elements.stimA.FlankersContainerAfter);
            _elements.stimA.label.gameObject.SetActive(false);
        }

        /// <summary>
        /// Walks from the last child to the first and destroys each child object through the
        /// elements component.
        /// </summary>
        private void DeleteFlankersFromContainer(Transform container)
        {
            for (int i = container.childCount - 1; i >= 0; i--)
            {
                Transform flanker = container.GetChild(i);
                _elements.DestroyElements(flanker.gameObject);
            }
        }

        private void ShowFocus(bool show)
        {
            _elements.stimA.container.gameObject.SetActive(true);
            _elements.stimA.focusContainer.gameObject.SetActive(show);
            _elements.stimA.BackgroundImage.gameObject.SetActive(false);
        }


        /// <summary>
        /// Cancels any pending delay before returning the single shared timer, creating it on first
        /// use, so only one delay runs at a time.
        /// </summary>
        private CoreTimer DelayTimer()
        {
            _delayTimer?.Cancel();

            if (_delayTimer == null)
            {
                _delayTimer = new CoreTimer();
            }

            return _delayTimer;
        }

        private void CancelDelayTimer()
        {
            _cancelled = true;
            _delayTimer?.Cancel();
        }


        /// <summary>
        /// Cancelling first stops a pending blank or color-change delay from drawing over the
        /// feedback.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {

            CancelDelayTimer();


            DmccStroopFeedbackProperties feedbackProperties = properties as DmccStroopFeedbackProperties;
            DoNormalFeedback(feedbackProperties, done);

        }

        /// <summary>
        /// Clears the stimulus, shows the focus element and completes at once by invoking done with
        /// this view.
        /// </summary>
        private void DoNormalFeedback(DmccStroopFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done)
        {

            HideStims();
            ShowFocus(true);

            done?.Invoke(this);
        }

        private void DoTimeoutFeedback(DmccStroopFeedbackProperties feedbackProperties, Action<ITaskTrialFeedback> done)
        {
            _timeoutFeedbackDone = done;
            DoTimeoutFeedbackDone();
        }

        /// <summary>
        /// The field is cleared before the callback runs, so a second call does not invoke the same
        /// callback again.
        /// </summary>
        private void DoTimeoutFeedbackDone()
        {

            Action<ITaskTrialFeedback> d = _timeoutFeedbackDone;

            _timeoutFeedbackDone = null;

            d?.Invoke(this);
        }

        public double GetPresentationTime()
        {
            return stimPresentationTime;
        }

        public string GetStimType(int trialNum)
        {
            return _config.itemConfig.StimulusValues[trialNum].Type;
        }
    }
}
