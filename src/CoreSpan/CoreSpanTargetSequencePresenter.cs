/*
 * Shows a trial's items one after another on a single item view, ordered by each item's
 * presentOrder. PresentTargets resets the position and timing and shows the first item. Each
 * finished highlight advances the position, then either reports to sequenceDelegate, which may
 * resume through ResumePresentSequence, or moves straight on. When no item has the next
 * presentOrder, the done callback runs once.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CoreSpan
{
    public class CoreSpanTargetSequencePresenter : IResumablePresentationSequence
    {
        public CoreSpanStimulusViewConfig Config { get; set; }
        public List<CoreSpanStimulusItemView> Subviews { get; set; }
        public IStimulusSequenceDelegate sequenceDelegate;
        private Action _done;
        private int _currTargetIndex;
        CoreSpanStimulusItemTiming _timing;
        private int _stimShownCount = 0;

        /// <summary>
        /// Starting at -1 makes the first lookup search for presentOrder 0.
        /// </summary>
        public void PresentTargets(Action done)
        {
            _done = done;

            _currTargetIndex = -1;
            SetTiming();
            ShowNextTarget();
        }
        /// <summary>
        /// Each item shows for encodeTime and is followed by an isiTime gap, read fresh from the
        /// config on each trial; the timing object itself is reused.
        /// </summary>
        void SetTiming()
        {
            if (_timing == null)
            {
                _timing = new CoreSpanStimulusItemTiming();
            }
            _timing.cueTime = Config.timingConfig.encodeTime;
            _timing.betweenCueTime = Config.timingConfig.isiTime;
        }
        private void PresentTargetsDone()
        {
            _done?.Invoke();
            _done = null;
        }
        private void ShowNextTarget()
        {
            int index = NextViewIndex();
            if (index < 0)
            {
                PresentTargetsDone();
                return;
            }
            PresentTarget(index);
        }
        /// <summary>
        /// Every item uses Subviews[0]; viewIndex selects the config, not the view.
        /// </summary>
        private void PresentTarget(int viewIndex)
        {
            Subviews[0].SetConfig(SubviewConfig(Config.stimulusSet, Config.itemConfigs[viewIndex]));
            Subviews[0].Highlight(PresentTargetDone, _timing);
        }
        /// <summary>
        /// Advances only after the highlight and gap complete, so the next search targets the
        /// following presentOrder.
        /// </summary>
        private void PresentTargetDone()
        {
            _currTargetIndex++;
            if (sequenceDelegate != null)
            {
                sequenceDelegate.PresentedSequenceItem(this);
            }
            else
            {
                ShowNextTarget();
            }
        }
        /// <summary>
        /// Returns the first item whose presentOrder equals the current position plus one, or -1 if
        /// none does. Example: orders {2, 0, 1} show items 1, 2, then 0, and the search for 3 ends
        /// the run; a gap such as {0, 2} ends it after the first item.
        /// </summary>
        private int NextViewIndex()
        {
            int viewIndex = -1;
            int nextTargetIndex = _currTargetIndex + 1;
            for (int i = 0; i < Config.itemConfigs.Count; ++i)
            {
                if (Config.itemConfigs[i].presentOrder == nextTargetIndex)
                {
                    viewIndex = i;
                    break;
                }
            }
            if (viewIndex >= 0)
            {
                Subviews[0].SetConfig(SubviewConfig(Config.stimulusSet, Config.itemConfigs[viewIndex]));
            }
            return viewIndex;
        }
        public void ResumePresentSequence()
        {
            ShowNextTarget();
        }
        private CoreSpanStimulusItemViewConfig SubviewConfig(CoreSpanStimulusSet stimulusSet, CoreSpanItemConfig itemConfig)
        {
            return new CoreSpanStimulusItemViewConfig()
            {
                text = itemConfig.configuredLetterNumberString,
                cueTime = 1.0f
            };
        }
}
}
