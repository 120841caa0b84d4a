/*
 * Builds and drives the stimulus item views for a trial. SubViews is created lazily and always
 * holds one view bound to itemViewsElements, so every item shares that single display. Present
 * shows the display and presents the first item's text, so itemConfigs must hold at least one
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace CoreSpan
{
    public class CoreSpanStimulusItemViewsPresenter
    {
        public CoreSpanStimulusItemViewElements itemViewsElements;
        public CoreSpanStimulusSet stimulusSet;
        public List<CoreSpanItemConfig> itemConfigs;
        List<CoreSpanStimulusItemView> _subViews = null;
        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public List<CoreSpanStimulusItemView> SubViews
        {
            get { return _subViews ?? (_subViews = CreateSubviews()); }
        }

        /// <summary>
        /// Presents itemConfigs[0] on SubViews[0]; an empty itemConfigs list makes the index throw.
        /// </summary>
        public void Present()
        {
            CreateSubviews();
            ShowSubviews(true);
            PresentSubview(SubViews[0], SubviewConfig(stimulusSet, itemConfigs[0]));
        }
        public void ShowSubviews(bool show)
        {
            foreach (var subview in SubViews)
            {
                subview.Show(show);
            }
        }

        /// <summary>
        /// One view only, wrapping the shared elements.
        /// </summary>
        private List<CoreSpanStimulusItemView> CreateSubviews()
        {
            return new List<CoreSpanStimulusItemView>()
            {
                CreateSubview(itemViewsElements)
            };
        }
        private CoreSpanStimulusItemView CreateSubview(CoreSpanStimulusItemViewElements elements)
        {
            var subview = new CoreSpanStimulusItemView();
            subview.SetElements(elements);
            return subview;
        }

        /// <summary>
        /// Pairs views and configs by index. On a count mismatch it logs an error and presents
        /// nothing, so with one subview itemConfigs must have exactly one entry.
        /// </summary>
        void PresentSubViews()
        {
            if(SubViews.Count != itemConfigs.Count)
            {
                Debug.LogError(
                    "[CoreSpanStimulusItemViewsPresenter] PresentSubViews - SubViews.Count: " + SubViews.Count.ToString() +
                                ", itemConfigs.Count: " + itemConfigs.Count.ToString() + " mismatch\n"
                );
                return;
            }
            for (int i = 0; i < itemConfigs.Count; ++i)
            {
                PresentSubview(SubViews[i], SubviewConfig(stimulusSet, itemConfigs[i]));
            }
        }

        /// <summary>
        /// Text comes from the item's configured letter/number string; cueTime is a fixed 1.0.
        /// </summary>
        private CoreSpanStimulusItemViewConfig SubviewConfig(CoreSpanStimulusSet stimulusSet, CoreSpanItemConfig itemConfig)
        {
            return new CoreSpanStimulusItemViewConfig()
            {
                text = itemConfig.configuredLetterNumberString,
                cueTime = 1.0f
            };
        }
        private void PresentSubview(CoreSpanStimulusItemView subview, CoreSpanStimulusItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present(null);
        }

    }
}
