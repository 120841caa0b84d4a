/*
 * Highlights blocks one at a time in ascending presentOrder, starting from 0, then slides every
 * block up and signals completion. PresentTargets resets the position and copies timing from the
 * config. Each finished highlight advances _currTargetIndex. It then either notifies
 * sequenceDelegate, which must call ResumePresentSequence to continue, or moves straight on. The
 * run ends when no item has the next order, so orders must be contiguous: a gap ends the run
 * early.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using CoreSequence;
namespace EFMatCorsi
{
    public class EFMatCorsiTargetSequencePresenter : IResumablePresentationSequence
    {
        public EFMatCorsiStimulusViewConfig Config {get;set;}
        public List<EFMatCorsiStimulusItemView> Subviews {get;set;}
        public IStimulusSequenceDelegate sequenceDelegate;
        private Action _done;
        private int _currTargetIndex;
        private EFMatCorsiStimulusItemTiming _timing;
        /// <summary>
        /// Fills the timing from Config on first use by paths that skip PresentTargets.
        /// </summary>
        private EFMatCorsiStimulusItemTiming Timing {
            get {
                if (_timing != null) return _timing;
                return SetTiming();
            }
        }
        private int _slideDoneCount;

        public void PresentTargets(Action done)
        {
            _done = done;
            // Starts at -1 so the first lookup searches for presentOrder 0.
            _currTargetIndex = -1;  
            // Refreshes the shared timing object that every block receives.
            SetTiming();
            ShowNextTarget();
        }

        private EFMatCorsiStimulusItemTiming SetTiming() {
            if (_timing == null) {
                _timing = new EFMatCorsiStimulusItemTiming();
            }
            _timing.cueTime = Config.timingConfig.stimDisplayTime;
			_timing.betweenCueTime = Config.timingConfig.betweenCueDelay;
			_timing.slideUpDuration = Config.slideUpDuration;
			_timing.slideDownDuration = Config.slideDownDuration;
            return _timing;
        }

        /// <summary>
        /// Clearing _done means the callback fires once, even if more slide completions arrive.
        /// </summary>
        private void PresentTargetsDone()
        {
            _done?.Invoke();
            _done = null;
        }
        private void PopupAllUpAfterSequence() {
            // Counts the final slide-ups, so done fires only once every subview has reported.
            _slideDoneCount = 0;
            foreach (EFMatCorsiStimulusItemView view in Subviews) {
                view.SlideUpAndStayUp(Timing.slideUpDuration, SlideUpDone);
            }
        }
        private void SlideUpDone() {
            _slideDoneCount += 1;
            if (_slideDoneCount >= Subviews.Count) {
                PresentTargetsDone();
            }
            
        }
        private void ShowNextTarget() {
            // Example: with presentOrder 2, 0, 1 on items 0..2, the targets show on items 1, 2 and
            // 0; the lookup for order 3 then returns -1 and all blocks rise.
            int viewIndex = NextViewIndex();
            if (viewIndex < 0) {
                PopupAllUpAfterSequence();
                return;
            }
            PresentTarget(viewIndex);
        }
        private void PresentTarget(int viewIndex)
        {
            Subviews[viewIndex].Highlight(PresentTargetDone, Timing);
        }
        private void PresentTargetDone()
        {
            // Advances before notifying, so a resume from the delegate looks up the following
            // order.
            _currTargetIndex += 1;
            if (sequenceDelegate != null) {
                sequenceDelegate.PresentedSequenceItem(this);
            }
            else {
                ShowNextTarget();
            }
        }
        /// <summary>
        /// Linear scan for the first item whose presentOrder equals the next order, or -1; when
        /// orders repeat, the lowest index wins.
        /// </summary>
        private int NextViewIndex()
        {
            int viewIndex = -1;
            int targetOrder = _currTargetIndex + 1;
            for(int i = 0; i < Config.itemConfigs.Count; i++) {
                if (Config.itemConfigs[i].presentOrder == targetOrder) {
                    viewIndex = i;
                    break;
                }
            }
            return viewIndex;
        }

        /// <summary>
        /// Raises every block with no callback; the ShowAll event reaches it.
        /// </summary>
        public void ResetItems() {
            foreach (EFMatCorsiStimulusItemView view in Subviews) {
                view.SlideUpAndStayUp(Timing.slideUpDuration, null);
            }
        }
        /// <summary>
        /// index is a subview position, not a presentOrder.
        /// </summary>
        public void SelectedItem(int index) {
            Subviews[index].SlideDownAndStayDown(Timing.slideDownDuration, null);
        }

        public void ResumePresentSequence() 
        {
			ShowNextTarget();
        }

        /// <summary>
        /// Highlights only the block whose presentOrder equals targetIndex, with no callback, so
        /// nothing advances afterwards; logs an error when no item has that order.
        /// </summary>
        public void TutorialShowTargetAlone(int targetIndex) 
        {
            _currTargetIndex = targetIndex - 1;
            int viewIndex = NextViewIndex();
            if (viewIndex < 0) {
                Debug.LogError("no more target to present");
                return;
            }
            TutorialPresentTargetAlone(viewIndex);
        }

        private void TutorialPresentTargetAlone(int viewIndex)
        {
            Subviews[viewIndex].Highlight(null, Timing);
        }
    }
}
