/*
 * Presents a trial's stimuli when the sequence yields at the key "Stim", and hands control back
 * once every target has been shown. PreparePresent builds a subview presenter and a target
 * presenter once, refreshes their config on each trial and hides the container. On "Stim" the
 * container appears and the first item is shown. The target presenter then walks the items in
 * presentOrder and reports each finished item back here. When all are done, the stored continue
 * handle resumes the sequence. Trial feedback is passed to a separate feedback presenter.
 */
using System;
using System.Collections.Generic;
using CoreSequence;
using UnityEngine;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanStimulusView : GeneralTaskView, ITaskTrialFeedback, IStimulusSequenceDelegate, IResumablePresentationSequence, ICoreSpanResponseViewDelegate
    {
        protected CoreSpanStimulusViewElements _elements
        {
            get { return Elements as CoreSpanStimulusViewElements; }
        }
        private CoreSpanStimulusViewConfig _config
        {
            get { return Config as CoreSpanStimulusViewConfig; }
        }
        public IStimulusSequenceDelegate sequenceDelegate;
        CoreSpanStimulusItemViewsPresenter _subviewsPresenter;
        CoreSpanTargetSequencePresenter _targetSequencePresenter;

        private List<CoreSpanStimulusItemView> _subViews;
        #region --------  Presentation Sequence Management


        double stimPresentTime;

        protected override void PreparePresent()
        {
            // Stamped at prepare time, then stamped again when the container appears at "Stim".
            // GetStimPresentTime returns this value.
            stimPresentTime = RALNOFEN.Utility.Epoch.Time;

            // The presenters persist across trials; only their item configs, stimulus set and
            // config are replaced below.
            if (_subviewsPresenter == null)
            {
                _subviewsPresenter = new CoreSpanStimulusItemViewsPresenter()
                {
                    itemViewsElements = _elements.stimDisplay
                };
            }
            _subviewsPresenter.itemConfigs = _config.itemConfigs;
            _subviewsPresenter.stimulusSet = _config.stimulusSet;
            if (_targetSequencePresenter == null)
            {
                _targetSequencePresenter = new CoreSpanTargetSequencePresenter();
            }
            // The target presenter highlights items on the same view list the subview presenter
            // created, and reports each finished item to this view.
            _targetSequencePresenter.Subviews = _subviewsPresenter.SubViews;
            _targetSequencePresenter.Config = _config;
            _targetSequencePresenter.sequenceDelegate = this;

            // Hidden until the sequence yields at "Stim".
            _elements.container.gameObject.SetActive(false);

        }

        protected override bool DoPresent()
        {
            return false;
        }
        private int _currTargetIndex = 0;

        private ISequenceContinueHandle presentSequenceDoneHandle;

        /// <summary>
        /// Other keys are ignored. The handle is stored before presenting because
        /// PresentTargetsDone uses it once every target has been shown.
        /// </summary>
        public override void OnSequenceYielded(string key, ISequenceContinueHandle continueHandle)
        {
            if (key == "Stim")
            {
                presentSequenceDoneHandle = continueHandle;
                _elements.container.gameObject.SetActive(true);
                stimPresentTime = RALNOFEN.Utility.Epoch.Time;
                _subviewsPresenter.Present();
                _targetSequencePresenter.PresentTargets(PresentTargetsDone);
            }
        }

        private void PresentTargetsDone()
        {
            presentSequenceDoneHandle.Continue();
        }
        protected override bool DoDismiss()
        {
            _elements.StopAllCoroutines();
            return false;
        }
        #endregion

        #region  ------- 	Feedback
        CoreSpanStimulusViewFeedbackPresenter _feedbackPresenter;
        Action<ITaskTrialFeedback> _feedbackDone;
        /// <summary>
        /// Properties that are not CoreSpanFeedbackProperties, including null, finish immediately;
        /// otherwise the shared feedback presenter runs and calls FeedbackDone.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            CoreSpanFeedbackProperties feedbackProperties = properties as CoreSpanFeedbackProperties;
            if (feedbackProperties == null)
            {
                FeedbackDone();
                return;
            }

            if (_feedbackPresenter == null)
            {
                _feedbackPresenter = new CoreSpanStimulusViewFeedbackPresenter();
            }
            _feedbackPresenter.PresentTrialFeedback(this, _elements, feedbackProperties, FeedbackDone);
        }
        /// <summary>
        /// Clears the field before invoking, so a new PresentTrialFeedback started from inside done
        /// keeps its own callback.
        /// </summary>
        void FeedbackDone()
        {
            var done = _feedbackDone;
            _feedbackDone = null;
            done?.Invoke(this);
        }

        #endregion

        /// <summary>
        /// Called by the target presenter after each item. With a sequenceDelegate the pause
        /// between items is left to it; without one, the next target is shown at once.
        /// </summary>
        public void PresentedSequenceItem(IResumablePresentationSequence sender)
        {
            if (sequenceDelegate != null)
            {
                sequenceDelegate.PresentedSequenceItem(this);
            }
            else
            {
                ResumePresentSequence();
            }
        }

        public void ResumePresentSequence()
        {
            _targetSequencePresenter.ResumePresentSequence();
        }
        public void TurnOffStim()
        {
        }

        public double GetStimPresentTime()
        {
            return stimPresentTime;
        }
    }
}
