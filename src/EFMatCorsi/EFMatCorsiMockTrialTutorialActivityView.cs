/*
 * Drives the Corsi mock-trial tutorial. When the info view's done action fires, it hides the info
 * panel and plays keyframe sequences, registering itself as each sequence's event delegate. Each
 * sequence event is matched by name: it either shows a text bubble or calls into
 * EFMatCorsiMockTrialView to build, raise, lower, number or reset stimuli and to toggle
 * distractors. The stored callback is answered when that work ends. CanRunNext stops after the
 * "simple" sequence unless the config is complex, and finishing the sequences ends the view.
 * Bubble text comes from a key-to-message table that is built lazily.
 */
using EFMat;
using VTTask;
using System.Collections.Generic;
using KAUI;
using TaskPattern;
using TaskViewPresenter;
using UnityEngine;
using System;
using CoreGame;

namespace EFMatCorsi
{
    public class EFMatCorsiMockTrialTutorialActivityView : MockTrialActivityView
    {
        /// <summary>
        /// Filled on the first lookup by CreateMessages and kept for the life of the view.
        /// </summary>
        Dictionary<string, string> _messagges;
        MockTrialActivityViewElements _elements { get { return Elements as MockTrialActivityViewElements; } }
        /// <summary>
        /// These accessors cast with as, so they give null when the base member holds another type.
        /// </summary>
        EFMatCorsiMockTrialTutorialActivityViewConfig _config { get { return Config as EFMatCorsiMockTrialTutorialActivityViewConfig; } }
        EFMatCorsiMockTrialView _trialView { get { return MockTrialView as EFMatCorsiMockTrialView; } }

        /// <summary>
        /// Left empty; the sequences are started from TappedInfoDone instead.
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
            // The info-out sequence is started before the demo sequences.
            PlayInfoOutSequence();
            PlaySequences();
        }

        /// <summary>
        /// The runner asks with the sequence that has just played (null before the first). A null
        /// sequence may always go on, and in complex mode every sequence runs. Otherwise the run
        /// ends after the sequence with id "simple", so the simple task shows only that demo.
        /// </summary>
        public override bool CanRunNext( TKeyframeSequence sequence )
        {
            if ( sequence == null)
            {
                return true;
            }

            if ( _config.isComplex )
            {
                return true;
            }

            if ( sequence.id == "simple" )
                return false;

            return true;
        }

        protected override void OnMockTrialDone()
        {
        }

        protected override void DoPlaySequencesDone()
        {
            // ViewDone is called from here; OnMockTrialDone does nothing in this view.
            ViewDone();
        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

        public override void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
            // Stored so that SequenceEventDone, whether called now or by an animation's
            // completion, can answer this event.
            _eventNode = node;
            _eventHandled = eventHandled;

            Debug.Log("======= evt: " + node.eventName + "\n" );
            // figure out what the event is and do something about it
            if ( ShowNFOBubble(node.eventName) )
            {
                Debug.Log("showed some bubble\n" );
                SequenceEventDone();
                return;
            }

            // Event names are dash separated; for example "select-2-3" splits into "select", "2"
            // and "3".
            string[] titles = node.eventName.Split('-');

            if ( "stims-1" == node.eventName )
            {
                _trialView.ShowStims1();
                SequenceEventDone();
                return;
            }

            // show-N and hide-N pass SequenceEventDone as the completion, so the event is answered
            // only when the slide of item N ends.
            if ( "show" == titles[0] && int.TryParse(titles[1], out int itemIndexShow ) )
            {
                _trialView.ShowStim( itemIndexShow, SequenceEventDone );
                return;
            }

            if ( "hide" == titles[0] && int.TryParse(titles[1], out int itemIndexHide ) )
            {
                _trialView.HideStim( itemIndexHide, SequenceEventDone );
                return;
            }

            // select-N-M writes M on response item N and slides stimulus N down. If M is not a
            // number, the event falls through and is answered at the end.
            if ( "select" == titles[0] && int.TryParse(titles[1], out int itemIndexSelect ) )
            {
                if ( int.TryParse(titles[2], out int selectNum ) )
                {
                    _trialView.SelectStim(itemIndexSelect, selectNum, SequenceEventDone);
                    return;
                }
            }

            // The remaining events act at once and all reach the single SequenceEventDone at the
            // end; an unmatched name is answered the same way.
            if ( "distractor1" == titles[0] )
            {
                _trialView.ShowDistractor1( true );
            }
            if ( "distractor2" == titles[0] )
            {
                _trialView.ShowDistractor2( true );
            }
            if ( "distractor_off" == titles[0] )
            {
                // distractor_off goes through ShowDistractor2, which with false hides the
                // distractor container and shows the task container again.
                _trialView.ShowDistractor2(false);
            }
            if ( "reset" == titles[0] )
            {
                _trialView.ResetStims();
            }
            SequenceEventDone();
        }

        protected override void SequenceEventDone()
        {
            // Does nothing if no event callback has been stored.
            _eventHandled?.Invoke(_eventNode);
        }

        protected override string BubbleMessageWithKey(string key)
        {
            CreateMessages();

            // Unknown keys come back unchanged; for example "intro3" would be shown as "intro3".
            if ( !_messagges.ContainsKey(key) )
            {
                return key;
            }

            return _messagges[key];
        }

        void CreateMessages()
        {
            // The guard keeps the table from being built twice, since Dictionary.Add throws on a
            // key that already exists.
            if (_messagges != null)
                return;

            _messagges = new Dictionary<string, string>();
            _messagges.Add("no1", "This was not first");
            _messagges.Add("yes1", "This was first!");
            _messagges.Add("yes2", "This was second!");
            _messagges.Add("yes3", "This was third!");

            // messages for foci
            _messagges.Add("focus1", "Where does the astronaut live?" );
            _messagges.Add("ans1", "The astronaut lives here." );
            _messagges.Add("focus2", "Where does the alien live?" );
            _messagges.Add("ans2", "The alien lives here." );

            _messagges.Add("help1", "I'm picking up a distress signal." );
            _messagges.Add("help2", "I should investigate." );
            _messagges.Add("help3", "There's the signal again." );
            _messagges.Add("back", "I need to get back to what I was doing." );

            // messages for intro
            _messagges.Add("remember1", "I need to remember where these aliens are." );
            _messagges.Add("remember2", "in which these aliens appear." );
            _messagges.Add("remember3", "I need to repeat the order of aliens." );
            _messagges.Add("remember4", "in the order they appeared." );

            // messages for demo
            _messagges.Add("intro1", "Oh no, looks like they're lost.");
            _messagges.Add("intro2", "I should help them get home.");

        }
    }

}
