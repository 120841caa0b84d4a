/*
 * Animates the Corsi board for the mock-trial tutorial in response to calls from
 * EFMatCorsiMockTrialTutorialActivityView. ShowStims1 builds one stimulus item view per stimulus
 * element, all using sprite 1 of the stimulus set, then collects the response items and clears
 * their labels. ShowStim, HideStim, SelectStim and ResetStims index into those lists, so
 * ShowStims1 must run before them. The distractor methods swap the task container for the
 * congruency distractor panel and choose its images through the distractor stimulus set.
 */
using System;
using System.Collections.Generic;
using EFMat;
using EFMatCongruency;
using EFMatCorsiDistractor;
using TaskViewPresenter;
using KAUI;
using UnityEngine;
using VTTask;

namespace EFMatCorsi
{
    public class EFMatCorsiMockTrialView : EFMatMockTrialView
    {
        List<EFMatCorsiStimulusItemView> _itemViews;
        List<EFMatCorsiResponseItemViewElements> _responseElements;
        float _darkenAmount = 0.65f;
        int _showingIndex;

        EFMatCorsiMockTrialViewElements _elements
        {
            get { return Elements as EFMatCorsiMockTrialViewElements; }
        }

        protected override bool DoPresent()
        {
            Debug.Log(string.Format("[EFMatCorsiMockTrialView] DoPresent - {0}\n", Elements));
            return base.DoPresent();
        }

        protected override void AddListeners()
        {
            // With no continue button no listener is added. Removing listeners first keeps
            // TappedContinue from being attached twice.
            if (ContinueButton == null)
                return;

            RemoveListeners();
            ContinueButton.onClick.AddListener( TappedContinue );
        }

        public void ShowStims1()
        {
            // Every item uses the item at index 1 of the stimulus set as its sprite.
            EFMatCorsiStimulusSetItemSprite spr = _elements.stimulusSet.GetSprite(1) as EFMatCorsiStimulusSetItemSprite;
            CreateItemViews( spr.sprite );
            CreateResponseViews();
            // Labels are cleared on each stims-1, even when the lists already exist.
            ResetStims();
        }

        void SequenceEventDone()
        {
        }

        public void ResetPresses()
        {

        }

        public void ShowDistractor1( bool show )
        {
            // Without distractor elements, both distractor calls do nothing and the task container
            // stays as it is.
            if ( _elements.distractorViewElements == null )
                return;

            // Task and distractor are shown one at a time: showing the distractor hides the task
            // container, and hiding it shows the task again.
            ShowStims( !show );
            // Passes true, false, true as the set choice for the stimulus, left and right images;
            // ShowDistractor2 passes the opposite values.
            ShowDistractor( show, true, false, true );
        }

        public void ShowDistractor2( bool show )
        {
            if ( _elements.distractorViewElements == null )
                return;

            ShowStims( !show );
            ShowDistractor( show, false, true, false );
        }

        void ShowDistractor( bool show, bool useA, bool leftA, bool rightA )
        {
            // The container is toggled first, so hiding needs none of the nested elements.
            _elements.distractorViewElements.container.gameObject.SetActive( show );
            if ( !show )
                return;

            EFMatCorsiDistractorStimulusViewElements stim = DistractorStimulusViewElements();
            // If the stimulus or response elements are not of the Corsi distractor types, the
            // method stops here and leaves the later parts untouched.
            if ( stim == null )
                return;

            stim.container.gameObject.SetActive( true );
            // Index 0 is used for the stimulus image, while both response buttons take index 1.
            stim.image.sprite = DistractorSprite( useA, 0 );

            EFMatCorsiDistractorResponseViewElements resp = DistractorResponseViewElements();
            if ( resp == null )
                return;

            resp.container.gameObject.SetActive(true);
            resp.responseA.container.gameObject.SetActive(true);
            resp.responseA.image.sprite = DistractorSprite( leftA, 1 );
            resp.responseB.container.gameObject.SetActive(true);
            resp.responseB.image.sprite = DistractorSprite( rightA, 1 );
        }

        Sprite DistractorSprite( bool useA, int spriteIndex )
        {
            // Returns a null sprite when no distractor set is assigned or when the returned item
            // is not an EFMatCongruencyStimulusSetItemSprite.
            if ( _elements.distractorStimulusSet == null )
                return null;

            EFMatCongruencyStimulusSetItemSprite spr = _elements.distractorStimulusSet.GetImage(useA, spriteIndex) as EFMatCongruencyStimulusSetItemSprite;
            return spr?.sprite;
        }

        EFMatCorsiDistractorStimulusViewElements DistractorStimulusViewElements()
        {
            return _elements.distractorViewElements.stimulusViewElements as EFMatCorsiDistractorStimulusViewElements;
        }

        EFMatCorsiDistractorResponseViewElements DistractorResponseViewElements()
        {
            return _elements.distractorViewElements.responseViewElements as EFMatCorsiDistractorResponseViewElements;
        }

        void ShowStims( bool show )
        {
            _elements.taskContainer.gameObject.SetActive(show);
        }

        public void ShowStim( int itemIndex, Action done )
        {
            // The item is made visible before its 0.5 slide up, and done is passed as the slide's
            // completion.
            _showingIndex = itemIndex;
            _itemViews[itemIndex].Show(true);
            _itemViews[itemIndex].SlideUpAndStayUp(0.5f, done);
        }

        public void HideStim(int itemIndex, Action done)
        {
            _itemViews[itemIndex].SlideDownAndStayDown(0.5f, done);
        }

        public void SelectStim(int itemIdex, int num, Action done)
        {
            // For example, SelectStim(2, 3, done) labels response item 2 "3" and slides stimulus 2
            // down over 0.25, half the 0.5 that HideStim uses.
            EFMatCorsiResponseItemViewElements e = _responseElements[itemIdex];
            e.label.text = num.ToString();
            _itemViews[itemIdex].SlideDownAndStayDown(0.25f, done);
        }

        public void ResetStims()
        {
            foreach (EFMatCorsiResponseItemViewElements e in _responseElements)
            {
                e.label.text = "";
            }
        }

        void SlideBackDown()
        {
            _itemViews[_showingIndex].SlideDownAndStayDown(0.5f, SequenceEventDone);
        }

        void CreateItemViews( Sprite sprite )
        {
            // Item views are built only once; a later ShowStims1 reuses them with the sprite from
            // the first call.
            if (_itemViews != null)
                return;

            _itemViews = new List<EFMatCorsiStimulusItemView>();
            for ( int i = 0; i < _elements.stimulusViewElements.stims.Count; i++ )
            {
                EFMatCorsiStimulusItemView itemView = new EFMatCorsiStimulusItemView();
                itemView.SetElements(_elements.stimulusViewElements.stims[i]);
                // Every item shares the same timing: cue 1, slide up 0.5 and slide down 1. Each is
                // presented immediately with a null completion.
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

        void CreateResponseViews()
        {
            if (_responseElements != null)
                return;

            // Holds the scene's response elements in order, with each container made active.
            _responseElements = new List<EFMatCorsiResponseItemViewElements>();
            for (int i = 0; i < _elements.responseViewElements.items.Count; i++)
            {
                EFMatCorsiResponseItemViewElements resp = _elements.responseViewElements.items[i];
                _responseElements.Add(resp);
                resp.container.gameObject.SetActive(true);
            }
        }

        void ShowItemViews(bool show)
        {
            foreach (EFMatCorsiStimulusItemView itemView in _itemViews)
            {
                itemView.Show(show);
            }
        }
    }
}
