/*
 * Drives the flanker tutorial. Sequences start only after the user dismisses the info view, and
 * then each keyframe sequence event is turned into a call on the mock trial view: pressing left or
 * right, showing a stimulus layout, or highlighting the target. The node and the completion
 * callback of the current event are stored, so SequenceEventDone can clear any press highlight and
 * report back. When all sequences have finished, the view completes.
 */
using UnityEngine;
using UnityEngine.UI;
using KAUI;
using EFMat;
using System.Collections.Generic;
using System;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialTutorialActivityView : MockTrialActivityView
    {
        MockTrialActivityViewElements _elements { get { return Elements as MockTrialActivityViewElements; } }

        EFMatFlankerMockTrialView _trialView { get { return MockTrialView as EFMatFlankerMockTrialView; } }

        Dictionary<string, string> _messagges;

        /// <summary>
        /// This is left empty so that nothing plays until TappedInfoDone runs.
        /// </summary>
        protected override void StartSequences()
        {
    
        }

        protected override void SetInfoDoneAction()
        {
            InfoView?.SetDoneAction(TappedInfoDone);
        }

        void TappedInfoDone()
        {
            PlayInfoOutSequence();

            PlaySequences();
        }

        protected override void OnMockTrialDone()
        {         
        }

        protected override void DoPlaySequencesDone()
        {
            ViewDone();
        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

        public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, System.Action<TKeyframeSequenceEventNode> eventHandled)
        {

            // These are stored so that SequenceEventDone, which can run later through
            // RunAfterDelay, can report the right node back.
            _eventNode = node;
            _eventHandled = eventHandled;

            // Events handled as info bubbles finish at once. Names that match nothing below also
            // finish at once, so the sequence never stalls.
            if (ShowNFOBubble(node.eventName))
            {
                SequenceEventDone();
            } else if ("press-left" == node.eventName) {
                // The press highlight stays visible for the 0.25 delay, because SequenceEventDone
                // resets the presses before it reports the event as handled.
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressLeft();
            } else if ("press-right" == node.eventName) {
                RunAfterDelay(0.25f, SequenceEventDone);
                _trialView.ShowPressRight();
            } else if ("stims-1" == node.eventName) {
                _trialView.ShowStims1();
                SequenceEventDone();
            } else if ("stims-2" == node.eventName) {
                _trialView.ShowStims2();
                SequenceEventDone();
            } else if ("highlight-target" == node.eventName) {
                _trialView.HighlightTarget();
                SequenceEventDone();
            } else {
                SequenceEventDone();
            }
        }

        /// <summary>
        /// Every event ends here, so a highlighted button is always cleared before the sequence
        /// moves on.
        /// </summary>
        protected override void SequenceEventDone() {
            _trialView.ResetPresses();
            _eventHandled?.Invoke(_eventNode);
        }

        /// <summary>
        /// Keys with no entry are returned unchanged as the message text.
        /// </summary>
        protected override string BubbleMessageWithKey(string key)
        {
            CreateMessages();
             if (!_messagges.ContainsKey(key))
            {
                return key;
            }

            return _messagges[key];
        }

        /// <summary>
        /// The table is built only once, on the first lookup, and later calls return early.
        /// </summary>
        void CreateMessages()
        {
            if (_messagges != null)
            {
                return;
            }

            _messagges = new Dictionary<string, string>();

            _messagges.Add("help1", "Pay attention to the center arrow");
            _messagges.Add("no1", "This is pointing in the wrong direction");
            _messagges.Add("yes1", "This matches!");
        }
    }
}
