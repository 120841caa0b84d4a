/*
 * Runs one trial's stimulus sequence on a timer. First it shows a tap-to-start button; a tap
 * starts the fixation delay, then the stimuli (spokes, slots, target, central focus) for the
 * stimulus duration, then an optional mask, and finally it re-shows the spokes and reports
 * presentation done. The spokes come from a shared UfovSpokesView held in the item config. It is
 * configured and given elements here before being presented. The time between showing and hiding
 * the stimuli is stored for the task to read. Trial feedback is passed to a lazily created
 * presenter, and the done callback fires once.
 */
using System;
using TaskPattern;
using UnityEngine;
using RALNOFEN.Utility;
using EFMat;
using EFMat.TaskStimulus;

namespace Ufov
{
    public class UfovStimulusView : GeneralTaskView, ITaskTrialFeedback
    {
        /// <summary>
        /// Taken from itemConfig.sharedView on each present; must be a UfovSpokesView or
        /// CreateSpokesView fails.
        /// </summary>
        protected UfovSpokesView _spokesView;
        /// <summary>
        /// Holds the start stamp while stimuli are shown, then the elapsed value once StimsDone
        /// runs.
        /// </summary>
        protected double presentationTime;

        UfovStimulusViewFeedbackPresenter _feedbackPresenter;
        Action<ITaskTrialFeedback> _feedbackDone;

        protected UfovStimulusViewElements _elements => Elements as UfovStimulusViewElements;
        protected UfovStimulusViewConfig _config => Config as UfovStimulusViewConfig;
        /// <summary>
        /// Scale applied to the whole container when the circle is fitted to the screen; stays 1
        /// otherwise.
        /// </summary>
        protected Single scaleFactor = 1.0f;

        /// <summary>
        /// The order matters: the spokes view needs its config and elements before it is presented,
        /// and scaling runs after the field sizes are set.
        /// </summary>
        protected override void PreparePresent()
        {
            _elements.fixation.gameObject.SetActive(true);
            CreateSpokesView();
            ScaleViewElements();
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _spokesView.Present(null);
            
            PresentTapToStart();

            // Returning true indicates the shared view shouldn't get presented by the main task view.
            return true;
        }

        private void CreateSpokesView(){
            // The item config supplies the view instance; it gets the same item config so both
            // views agree on target position and sizes.
            _spokesView = _config.itemConfig.sharedView as UfovSpokesView;
            _spokesView.Configure(new UfovSpokesViewConfig(){
                itemConfig = _config.itemConfig
            });
            _spokesView.SetElements(_elements.sharedElements);
        }

        /// <summary>
        /// Sizes the field and focus in pixels, then scales the whole container so the field fits
        /// the screen height minus padding.
        /// </summary>
        private void ScaleViewElements(){
            _elements.field.rectTransform.sizeDelta = new Vector2(_config.itemConfig.circularFieldDiameterPixels, _config.itemConfig.circularFieldDiameterPixels);
            _elements.focus.rectTransform.sizeDelta = new Vector2(_config.itemConfig.centralStimulusSizePixels,_config.itemConfig.centralStimulusSizePixels);
            
            if (_config.itemConfig.circleFitsScreenSize){
                var screenHeight = Screen.height;
                // Example: screen height 1080, padding 80 and diameter 500 give (1080 − 80) / 500
                // = 2.0.
                scaleFactor = (screenHeight - _config.itemConfig.circleResizePadding) / _config.itemConfig.circularFieldDiameterPixels;
                _elements.container.localScale = Vector3.one * scaleFactor;
                
                // Keep the center circle at its original scale
                if (scaleFactor < 1f)
                    _elements.focus.transform.localScale = Vector3.one / scaleFactor;
            }
        }

        /// <summary>
        /// Clears existing listeners first so repeated calls leave one TappedStart handler.
        /// </summary>
        protected override void AddListeners()
        {
            RemoveListeners();
            _elements.buttonTapToStart.onClick.AddListener(TappedStart);
        }

        protected override void RemoveListeners()
        {
            _elements.buttonTapToStart.onClick.RemoveAllListeners();
        }

        private void PresentTapToStart()
        {
            _elements.tapToStartContainer.SetActive(true);
        }

        /// <summary>
        /// Removing the listener stops a second tap from restarting the sequence.
        /// </summary>
        private void DismissTapToStart()
        {
            RemoveListeners();
            _elements.tapToStartContainer.SetActive(false);
        }

        public void TappedStart()
        {
            DismissTapToStart();
            StartFixation();
        }

        /// <summary>
        /// Stops coroutines running on the elements object, which halts any pending phase delay.
        /// </summary>
        protected override bool DoDismiss()
        {
            _elements.StopAllCoroutines();
            return false;
        }

        private void StartFixation()
        {
            // Durations are in milliseconds and the delay takes seconds: 500 ms becomes 0.5.
            RunAfterDelay(_config.itemConfig.fixationDuration / 1000.0f, FixationDone);
        }

        private void FixationDone()
        {
            StartStims();
        }

        /// <summary>
        /// The timing stamp is taken after spokes and slots are shown and just before the target
        /// appears.
        /// </summary>
        private void StartStims()
        {
            _spokesView.PresentSpokes();
            _spokesView.PresentBoxes();
            presentationTime = Epoch.Time;
            _spokesView.PresentTarget();

            // Each toggle calls ToggleSpokes, so the last call wins: with face practice only, the
            // star call then hides the spokes container. With neither enabled, ToggleStims turns
            // spokes and focus back on.
            ToggleFacePractice(_config.itemConfig.enableFacePractice);
            ToggleStarPractice(_config.itemConfig.enableStarPractice);

            if (!_config.itemConfig.enableFacePractice && !_config.itemConfig.enableStarPractice) {
                ToggleStims(true, true);
            }

            PresentFocus();
            // The stimulus duration is in milliseconds; StimsDone fires after it.
            RunAfterDelay(_config.itemConfig.stimulusDuration / 1000.0f, StimsDone);
        }

        private void ToggleStims(bool enableFace, bool enableStar){
            _spokesView.ToggleSpokes(enableFace);
            _elements.focus.enabled = enableStar;
        }

        private void ToggleFacePractice(bool enableFace){
            _spokesView.ToggleSpokes(enableFace);
            _elements.focus.enabled = enableFace;
        }

        private void ToggleStarPractice(bool enableStar){
            _spokesView.ToggleSpokes(enableStar);
            _spokesView.EnableStarPractice(enableStar);
        }

        /// <summary>
        /// The target is hidden before the elapsed time is computed, and spokes, slots and focus
        /// are hidden after.
        /// </summary>
        private void StimsDone()
        {
            _spokesView.DismissTarget();
            presentationTime = Epoch.Time - presentationTime;
            _spokesView.DismissBoxes();
            _spokesView.DismissSpokes();
            DismissFocus();
            StartMask();
        }

        /// <summary>
        /// The mask image is shown only for a positive duration, but MaskDone is still scheduled
        /// with the delay; a zero duration gives a zero delay.
        /// </summary>
        private void StartMask()
        {
            if (_config.itemConfig.maskDuration > 0) {
                _elements.visualMask.gameObject.SetActive(true);
                _elements.visualMask.sprite = _config.itemConfig.maskSprite;
            }
            RunAfterDelay(_config.itemConfig.maskDuration / 1000.0f, MaskDone);
        }

        /// <summary>
        /// Spokes are shown again before PresentDone, so they are visible when presentation ends.
        /// </summary>
        private void MaskDone()
        {
            _elements.visualMask.gameObject.SetActive(false);
            _spokesView.PresentSpokes();
            PresentDone();
        }

        /// <summary>
        /// Activates the focus object; whether its image renders depends on the enabled flag set by
        /// the toggle methods.
        /// </summary>
        private void PresentFocus()
        {
            _elements.focus.gameObject.SetActive(true);
            _elements.focus.sprite = _config.itemConfig.focusSprite;
        }

        private void DismissFocus()
        {
            _elements.focus.gameObject.SetActive(false);
        }

        protected void ShowSubviews(bool show)
        {
            _elements.container.gameObject.SetActive(show);
        }

        /// <summary>
        /// Properties that are not UfovFeedbackProperties finish at once; otherwise one presenter,
        /// created on first use, handles the feedback and calls back FeedbackDone.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            var feedbackProperties = properties as UfovFeedbackProperties;
            if (feedbackProperties == null)
            {
                FeedbackDone();
                return;
            }

            if (_feedbackPresenter == null)
                _feedbackPresenter = new UfovStimulusViewFeedbackPresenter();

            _feedbackPresenter.PresentTrialFeedback(this, _elements, feedbackProperties, FeedbackDone);
        }

        /// <summary>
        /// Clears the stored callback before invoking it so each feedback request completes only
        /// once.
        /// </summary>
        private void FeedbackDone()
        {
            var callback = _feedbackDone;
            _feedbackDone = null;
            if (callback == null)
                return;
            callback(this);
        }

        /// <summary>
        /// Returns the start stamp if called before StimsDone, and the elapsed value after.
        /// </summary>
        public double ReturnPresentationTime()
        {
            return presentationTime;
        }
    }

    public class UfovStimulusViewConfig : ITaskViewConfig
    {
        public UfovItemConfig itemConfig;
        public UfovTimingConfig timingConfig;
    }
}
