/*
 * Response view for a Corsi distractor trial, offering two responses (A as index 0, B as index 1)
 * that are chosen by clicking a button or by dragging an object onto one of them. PreparePresent
 * copies the view config into a reused item presenter, and DoPresent runs the base presentation
 * and then the presenter. Both input paths end in TappedButton, which records the index and an
 * Epoch time before passing the tap to the base view. Feedback hides the whole container and
 * completes at once.
 */
using RALNOFEN.Utility;
using System;
using TaskPattern;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseView : EFMatCongruency.EFMatCongruencyResponseView, ITaskTrialFeedback
    {
        protected Action<ITaskTrialFeedback> _feedbackDone;

        private EFMatCorsiDistractorResponseItemPresenter _presenter;
        private Coroutine _delayedEnableCoroutine;

        private int tapIndex;
        private double clickTime;

        private EFMatCorsiDistractorResponseViewElements _elements { get => Elements as EFMatCorsiDistractorResponseViewElements; }

        private EFMatCorsiDistractorResponseViewConfig _config { get => Config as EFMatCorsiDistractorResponseViewConfig; }

        protected override void PreparePresent()
        {
            // One presenter is kept across trials so its item views are created once; only its
            // inputs are refreshed here.
            if(_presenter == null)
            {
                _presenter = new EFMatCorsiDistractorResponseItemPresenter();
            }
            _presenter.stimulusSet = _config.stimulusSet;
            _presenter.responseAConfig = _config.responseAConfig;
            _presenter.responseBConfig = _config.responseBConfig;
            _presenter.responseAElements = _elements.responseA;
            _presenter.responseBElements = _elements.responseB;
            _presenter.timingConfig = _config.timingConfig;
        }

        protected override bool DoPresent()
        {
            var result = base.DoPresent();
            _presenter.Present();
            return result;
        }

        public override void ResponderFinishedStartup()
        {
            Debug.Log($"[*] [EFMatCorsiDistractorResponseView] ResponderFinishedStartup\n");
        }

        public void HandleTimeout()
        {
            _elements.dragAndDropper.Cancel();
        }

        public void UseDragAndDrop()
        {
            _elements.dragAndDropper.Init();
            // Only the drag end is handled, since the drop is resolved in OnDragEnded; no begin or
            // drag callbacks are needed.
            _elements.dragAndDropper.SetActions(null, null, OnDragEnded);
            _elements.dragAndDropper.EnableDrag(true);
        }

        public void EnableComplexCorsiButtons()
        {
            _elements.responseA.button.interactable = true;
            _elements.responseB.button.interactable = true;
        }

        public void DisableComplexCorsiButtons()
        {
            _elements.responseA.button.interactable = false;
            _elements.responseB.button.interactable = false;
        }

        private void OnDragEnded()
        {
            var selectedObject = _elements.dragAndDropper.SelectedObject();
            if (selectedObject == null)
            {
                // Dropped over no collider: the item goes back home and no tap is recorded.
                _elements.dragAndDropper.ReturnToHome(0.33f);
                return;
            }
            // The drop target is found through the parent of the overlapped collider: under
            // responseA's container means index 0, under responseB's container means index 1.
            var dispatchTrigger = selectedObject.gameObject.transform.parent;
            int buttonIndex = -1;
            if (dispatchTrigger == _elements.responseA.container)
            {
                buttonIndex = 0;
            }
            if (dispatchTrigger == _elements.responseB.container)
            {
                buttonIndex = 1;
            }
            // A drop on any other object leaves the dragged item where it was released with drag
            // still enabled; only a drop on a response records a tap and sends the item home.
            if (buttonIndex >= 0)
            {
                TappedButton(buttonIndex);
                _elements.dragAndDropper.Cancel();
            }
        }

        protected override void AddListeners()
        {
            // Clearing first keeps repeated AddListeners calls from stacking handlers, which would
            // register several taps per click.
            RemoveListeners();

            _elements.responseA.button.onClick.AddListener(() => TappedButton(0));
            _elements.responseB.button.onClick.AddListener(() => TappedButton(1));
        }

        protected override void RemoveListeners()
        {
            _elements.responseA.button.onClick.RemoveAllListeners();
            _elements.responseB.button.onClick.RemoveAllListeners();
        }


        protected override void TappedButton(int index)
        {
            // Stored before the base handles the tap; GetClickTime and GetTappedIndex return these
            // values until the next tap.
            clickTime = Epoch.Time;
            tapIndex = index;
            base.TappedButton(index);
        }

        public int GetTappedIndex()
        {
            return tapIndex;
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;

            // Hides the whole response area, then completes feedback synchronously, passing this
            // view to the callback.
            _elements.container.gameObject.SetActive(false);
            FeedbackDone();

        }

        void FeedbackDone()
        {
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }

        public double GetClickTime()
        {
            return clickTime;
        }
    }
}
