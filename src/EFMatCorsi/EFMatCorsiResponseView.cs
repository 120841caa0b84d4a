/*
 * Collects a Corsi response: the player taps items in order, and each tapped item is labelled with
 * its tap number. Clear resets the attempt, while Done, a timeout or a scripted submit ends it. A
 * keyframe sequence drives the view: OnSequenceResponseNeeded stores the response handle and
 * starts the selection timer, ShowElement and HideElement toggle the simple and complex panels,
 * and HandleSequenceEvent can script taps and submits. Every clear, tap and done is appended to an
 * action log with its timing. The tapped indices, clear count, timeout flag and log are read back
 * through getters. DoPresent must run first, because it creates the lists that taps append to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KAUI;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VTTask;
using RALNOFEN.Utility;
using CoreSequence;

namespace EFMatCorsi
{
    public class EFMatCorsiResponseView : GeneralTaskResponseView
    {
        /// <summary>
        /// Running count of accepted taps since the last clear; it becomes the label of the next
        /// tapped item.
        /// </summary>
        int _tapCount = 0;
        int _tappedClear = 0;
        List<int> _tappedButtons;
        /// <summary>
        /// Action codes used here are 0 for Clear, 1 for an item tap and 9 for Done. duration is
        /// Epoch.Time minus the elements' button-down time, and time is the moment of logging.
        /// </summary>
        List<(int action, int buttonIndex, bool radioButtonDown, double duration, double time)> _actionLog;
        /// <summary>
        /// Stamped by every EnableButtons call, so it holds the time the buttons were last enabled
        /// or disabled.
        /// </summary>
        double _displayDoneTime = 0;
        double _buttonDownTime = 0;
        bool timeOut = false;
        public IEFMatCorsiResponseViewDelegate viewDelegate;
        /// <summary>
        /// When false, a tap on an index already in _tappedButtons is ignored entirely: no log
        /// entry, no label and no delegate call.
        /// </summary>
        public bool canSelectDuplicate = false;
        EFMatCorsiResponseViewElements _elements { get { return Elements as EFMatCorsiResponseViewElements; } }
        EFMatCorsiResponseViewConfig _config { get { return Config as EFMatCorsiResponseViewConfig; } }
        ISequenceResponseHandle<int> responseHandle;

        protected override bool DoPresent()
        {
            // Resets the per-response lists, the clear count, the timeout flag and the handle.
            // _tapCount is reset by ResetTapCount on clear, done or timeout instead.
            base.DoPresent();
            ResetButtonTaps();
            timeOut = false;
            responseHandle = null;
            return true;
        }

        protected override bool DoDismiss()
        {
            RemoveListeners();
            _elements.btnClear.gameObject.SetActive(false);
            _elements.btnDone.gameObject.SetActive(false);
            return false;
        }

        void ShowButtons( bool show )
        {
            _elements.btnClear.gameObject.SetActive(show);
            _elements.btnDone.gameObject.SetActive(show);
            foreach ( EFMatCorsiResponseItemViewElements resp in _elements.items)
            {
                resp.container.gameObject.SetActive(show);
            }
        }

        protected override void AddListeners()
        {
            // Removing listeners first keeps repeated AddListeners calls from attaching each
            // handler twice.
            RemoveListeners();
            _elements.btnClear.onClick.AddListener(TappedClear);
            _elements.btnDone.onClick.AddListener(TappedDone);
            for (int i = 0; i < _elements.items.Count; i++)
            {
                // Copying i gives each lambda its own index; capturing the loop variable directly
                // would make every button report the final value of i.
                int btnIndex = i;
                _elements.items[i].button.onClick.AddListener(() => TappedButton(btnIndex));
            }
            EnableButtons(true);
        }

        protected override void RemoveListeners()
        {
            _elements.btnClear.onClick.RemoveAllListeners();
            _elements.btnDone.onClick.RemoveAllListeners();
            foreach(EFMatCorsiResponseItemViewElements r in _elements.items)
            {
                r.button.onClick.RemoveAllListeners();
            }
            EnableButtons(false);
        }

        void EnableButtons( bool enable )
        {
            foreach(EFMatCorsiResponseItemViewElements r in _elements.items)
            {
                r.button.enabled = enable;
            }
            _displayDoneTime = Epoch.Time;
        }

        void TappedClear()
        {
            // Starts the attempt over. It logs action 0, counts the clear, empties the tapped list
            // and labels, and tells the delegate to reset its items. The action log is kept, so
            // earlier taps stay recorded.
            _actionLog.Add((0, -1, false, Epoch.Time - _elements.GetBtnDownTime(), Epoch.Time));
            _tappedClear++;
            _tappedButtons = new List<int>();
            ResetTapCount();
            viewDelegate?.ResetItems();
        }

        void TappedDone()
        {
            _actionLog.Add((9, -1, false, Epoch.Time - _elements.GetBtnDownTime(), Epoch.Time));
            ResponseDone();
        }

        protected override void TappedButton(int index)
        {
            // For example, with duplicates off, tapping item 3, then item 0, then item 3 labels
            // item 3 "1" and item 0 "2"; the second tap on item 3 does nothing.
            if (IsAlreadyTapped(index) && !canSelectDuplicate)
            {
                return;
            }

            _buttonDownTime = Epoch.Time;

            AddButtonTap(index);
            UpdateTapCount(index);
            viewDelegate?.TappedItem(index);

        }

        void AddButtonTap(int buttonIndex)
        {
            _tappedButtons.Add(buttonIndex);
            _actionLog.Add((1, buttonIndex, false, Epoch.Time - _elements.GetBtnDownTime(), Epoch.Time));
        }

        void ResetButtonTaps()
        {
            _tappedButtons = new List<int>();
            _actionLog = new List<(int, int, bool, double, double)>();
            _tappedClear = 0;
        }

        void UpdateTapCount(int forTargetIndex)
        {
            _tapCount++;
            // With duplicates allowed, a repeated item's label is overwritten by the newer number.
            _elements.items[forTargetIndex].label.text = _tapCount.ToString();
        }

        void ResetTapCount()
        {
            _tapCount = 0;
            foreach(EFMatCorsiResponseItemViewElements r in _elements.items)
            {
                r.label.text = "";
            }
        }

        protected override void ResponseDone()
        {
            // Tears the response UI down and then answers with 0. This requires responseHandle to
            // have been set by OnSequenceResponseNeeded.
            RemoveListeners();
            ResetTapCount();
            ShowButtons(false);
            ShowTitle(false);
            CancelCoroutines();
            responseHandle.Respond(0);
        }

        void ShowTitle( bool show )
        {
            _elements.title.gameObject.SetActive(show);
        }

        bool IsAlreadyTapped(int buttonIndex)
        {
            return _tappedButtons.Contains(buttonIndex);
        }

        //called after simple timeout in sequence file
        public void HandleTimeout()
        {
            // The handle is null after DoPresent until the sequence asks for a response, so a
            // timeout in that window does nothing.
            if (responseHandle == null) return;
            RemoveListeners();
            ResetTapCount();
            ShowButtons(false);
            ShowTitle(false);
            CancelCoroutines();
            // Set only on this path, so GetTimeOut tells a timed-out response from one submitted
            // through ResponseDone; both answer 0.
            timeOut = true;
            responseHandle.Respond(0);
        }

        public int TappedClearNum()
        {
            return _tappedClear;
        }

        public double DoneButtonDisplayTime()
        {
            return _displayDoneTime;
        }

        public List<int> GetTappedButtons()
        {
            return _tappedButtons;
        }

        public List<(int action, int buttonIndex, bool radioButtonDown, double duration, double time)> GetActionLogList()
        {
            return _actionLog;
        }

        public bool GetTimeOut()
        {
            return timeOut;
        }

        public override void ShowElement(string key, object content = null)
        {
            switch (key)
            {
                case "RespSimple":
                    ShowTitle(true);
                    // The delegate's items are reset before the buttons appear, and PresentDone is
                    // called only for the simple panel.
                    viewDelegate?.ResetItems();
                    ShowButtons(true);
                    PresentDone();
                    break;
                case "RespComplex":
                    _elements.complexResponseView.container.gameObject.SetActive(true);
                    break;
                default:
                    Debug.LogError("Unknown key: " + key);
                    break;
            }
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            // start the timeout
            this.responseHandle = (ISequenceResponseHandle<int>)responseHandle;
            // Schedules HandleTimeout after timingConfig.selectionTime. ResponseDone and
            // HandleTimeout both call CancelCoroutines before answering.
            RunAfterDelay(_config.timingConfig.selectionTime, HandleTimeout);
        }

        public override void HideElement(string key)
        {
            switch (key)
            {
                case "RespSimple":
                    ShowTitle(false);
                    ShowButtons(false);
                    break;
                case "RespComplex":
                    _elements.complexResponseView.container.gameObject.SetActive(false);
                    break;
                default:
                    Debug.LogError("Unknown key: " + key);
                    break;
            }
        }

        protected override void RequestAbort(AbortRequest abortRequest)
        {
            // The abort request is attached first. -1 marks an aborted answer, apart from the 0
            // given on submit or timeout.
            responseHandle?.SetAbortRequest(abortRequest);
            responseHandle?.Respond(-1);
        }

        public override void HandleSequenceEvent(ISequenceEvent e)
        {
            Debug.Log("HandleSequenceEvent " + e.Id);
            // Splits the event id into a type string and an integer n, which TapItem and
            // SetComplexResponse use.
            GeneralTaskView.ParseSequentialId(e.Id, out string type, out int n);

            switch (type)
            {
                case "submitSimple":
                    ResponseDone();
                    break;

                case "submitComplex":
                    _elements.complexResponseView.container.gameObject.SetActive(false);
                    Debug.Log("submit the complex response here");
                    break;


                case "TapItem":
                    ShowButtons(true);
                    // Scripted taps go through TappedButton, so they are logged, labelled and
                    // subject to the duplicate rule just like real taps.
                    TappedButton(n);
                    break;

                case "SetComplexResponse":
                    //logic here to set the "left" and "right" button sprites from congruency set A or B
                    if (n == 1)
                    {
                        SetComplexResponse(true);
                    }
                    else
                    {
                        SetComplexResponse(false);
                    }
                    break;
            }
        }

        void SetComplexResponse( bool order)
        {
            if(order == true)
            {
                _elements.complexResponseView.responseA.image.sprite = _elements.congruencyStimulusSet.imagesA[1];
                _elements.complexResponseView.responseB.image.sprite = _elements.congruencyStimulusSet.imagesB[1];
            }
            else
            {
                _elements.complexResponseView.responseA.image.sprite = _elements.congruencyStimulusSet.imagesB[1];
                _elements.complexResponseView.responseB.image.sprite = _elements.congruencyStimulusSet.imagesA[1];
            }
        }
    }
}
