/*
 * Plays the Corsi tutorial as a keyframe sequence whose events build and animate the stimulus
 * items. WillRunSequence makes this view the event delegate. SequenceEvent stores the node and its
 * callback, then handles "stims-1" by creating one item view per stimulus element from
 * stimulus-set sprite 1. It handles "show-N" by sliding item N up and reports completion when the
 * slide ends. Any other event is acknowledged at once. Only one event can be pending at a time,
 * because each call overwrites the stored node and callback.
 */
using EFMat;
using System;
using System.Collections.Generic;
using KAUI;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VTTask;

namespace EFMatCorsi
{
    public class EFMatCorsiTutorialView : EFMatTutorialView, ITKeyframeSequenceEventDelegate
    {
        List<EFMatCorsiStimulusItemView> _itemViews;
        EFMatCorsiTutorialViewElements _elements { get { return Elements as EFMatCorsiTutorialViewElements; } }
        TKeyframeSequenceEventNode _eventNode;
        Action<TKeyframeSequenceEventNode> _eventHandled;
        int _showingIndex;

        protected override bool DoPresent()
        {
            // Makes the tutorial container visible as soon as the view is presented.
            _elements.container.gameObject.SetActive( true );
            RunAfterDelay(30, tmpdone);
            return false;
        }

        void tmpdone()
        {

        }

        public override void WillRunSequence(TKeyframeSequence sequence)
        {
            sequence.sequenceEventDelegate = this;
        }

        public void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
        {
            _eventNode = node;
            _eventHandled = eventHandled;

            // figure out what the event is and do something about it
            string[] titles = node.eventName.Split('-');

            // stims-1 must arrive before any show-N event, because _itemViews stays null until it
            // runs.
            if ( "stims-1" == node.eventName )
            {
                EFMatCorsiStimulusSetItemSprite spr = _elements.stimulusSet.GetSprite(1) as EFMatCorsiStimulusSetItemSprite;
                CreateItemViews( spr.sprite );
                SequenceEventDone();
                return;
            }

            // For example, "show-2" slides item 2 up. A name like "show-x" fails the parse and is
            // acknowledged at once below.
            if ( "show" == titles[0] && int.TryParse(titles[1], out int itemIndex ) )
            {
                ShowStim( itemIndex );
                return;
            }

            SequenceEventDone();
        }

        void ShowStim( int itemIndex )
        {
            Debug.Log( string.Format( "show - {0}\n", itemIndex ) );
            _showingIndex = itemIndex;
            _itemViews[itemIndex].Show(true);
            // SequenceEventDone is passed as the slide's completion, so the show event is answered
            // only after the 0.5 slide.
            _itemViews[itemIndex].SlideUpAndStayUp(0.5f, SequenceEventDone);
        }

        void SlideBackDown()
        {
            _itemViews[_showingIndex].SlideDownAndStayDown(0.5f, SequenceEventDone);
        }

        void CreateItemViews( Sprite sprite )
        {
            // Item views are built only once; a repeated stims-1 keeps the existing views and
            // their first sprite.
            if (_itemViews != null)
                return;

            _itemViews = new List<EFMatCorsiStimulusItemView>();
            for ( int i = 0; i < _elements.stimulusViewElements.stims.Count; i++ )
            {
                EFMatCorsiStimulusItemView itemView = new EFMatCorsiStimulusItemView();
                itemView.SetElements(_elements.stimulusViewElements.stims[i]);
                // Every item shares the same sprite and timing: cue 1, slide up 0.5 and slide down
                // 1.
                itemView.SetConfig( new EFMatCorsiStimulusItemViewConfig()
                {
                    sprite = sprite,
                    cueTime = 1,
                    slideUpDuration = 0.5f,
                    slideDownDuration = 1,
                });
                _itemViews.Add( itemView );
                itemView.Present(null);
            }
        }

        void ShowItemViews(bool show)
        {
            foreach (EFMatCorsiStimulusItemView itemView in _itemViews)
            {
                itemView.Show(show);
            }
        }

        void SequenceEventDone()
        {
            // Answers the callback from the latest SequenceEvent with its node, and does nothing
            // if no event has arrived yet.
            _eventHandled?.Invoke(_eventNode);
        }
    }
}
