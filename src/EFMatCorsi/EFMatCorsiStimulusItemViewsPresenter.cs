/*
 * Builds one item view for each elements entry and presents each view with a config built from the
 * stimulus set and the item config at the same index. The SubViews getter builds the views on
 * first access and caches them. Present calls CreateSubviews, but the views it shows and
 * configures are always the ones cached in SubViews. itemViewsElements, stimulusSet and
 * itemConfigs must be set before Present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatCorsi
{
    public class EfMatCorsiStimulusItemViewsPresenter
    {
        private List<EFMatCorsiStimulusItemView> _subViews;
        /// <summary>
        /// The first read builds the list from itemViewsElements; later changes to
        /// itemViewsElements do not reach the cached list.
        /// </summary>
        public List<EFMatCorsiStimulusItemView> SubViews => _subViews ?? (_subViews = CreateSubviews());
        public List<EFMatCorsiStimulusItemViewElements> itemViewsElements;
        public EFMatCorsiStimulusSet stimulusSet;
        public List<EFMatCorsiItemConfig> itemConfigs;

        public void Present()
        {
            CreateSubviews();
            ShowSubviews(true);
            PresentSubViews();
        }
        public void ShowSubviews(bool show)
        {
            foreach (EFMatCorsiStimulusItemView view in SubViews) {
                view.Show(show);
            }
        }
        public void ShowSubviewsStart()
        {
            foreach (EFMatCorsiStimulusItemView view in SubViews) {
                view.ShowStart();
            }
        }

        /// <summary>
        /// Each call returns a new list of new views; only the SubViews getter stores one.
        /// </summary>
        public List<EFMatCorsiStimulusItemView> CreateSubviews()
        {
            var list = new List<EFMatCorsiStimulusItemView>();
            for (int i = 0; i < itemViewsElements.Count; i++) {
                list.Add(CreateSbuview(itemViewsElements[i]));
            }
            return list;
        }
        private EFMatCorsiStimulusItemView CreateSbuview(EFMatCorsiStimulusItemViewElements elements)
        {
            var view = new EFMatCorsiStimulusItemView();
            view.SetElements(elements);
            return view;
        }
        
        private void PresentSubViews()
        {
            // Views and item configs are paired by index, so the counts must match. On a mismatch
            // it logs an error and configures none of the blocks, though they are already visible.
            if (SubViews.Count != itemConfigs.Count) {
                Debug.LogError("[EfMatCorsiStimulusItemViewsPresenter] PresentSubViews - SubViews.Count: " + SubViews.Count + ", itemConfigs.Count: " 
                + itemConfigs.Count + " mismatch\n");
                return;
            }
            for (int i = 0; i < itemConfigs.Count; i++) {
                PresentSubview(SubViews[i], SubviewConfig(stimulusSet, itemConfigs[i]));
            }
        }

        /// <summary>
        /// Fills only the sprite and colours; the per-item cue and slide fields keep their
        /// defaults, since timing reaches the blocks through Highlight.
        /// </summary>
        private EFMatCorsiStimulusItemViewConfig SubviewConfig(EFMatCorsiStimulusSet stimulusSet, EFMatCorsiItemConfig itemConfig)
        {
            return new EFMatCorsiStimulusItemViewConfig {
                sprite = StimulusSprite(stimulusSet, itemConfig),
                blockColor = stimulusSet.blockColor,
                blockActiveColor = stimulusSet.blockActiveColor,
            };
        }

        /// <summary>
        /// Anonymous items get a null sprite, which makes a plain block; for the others, imageIndex
        /// must lie within the set's sprites, because GetSprite returns null outside that range.
        /// </summary>
        private Sprite StimulusSprite(EFMatCorsiStimulusSet stimulusSet, EFMatCorsiItemConfig itemConfig)
        {
            if (itemConfig.isAnonymousBlock) {
                return null;
            }
            return (stimulusSet.GetSprite(itemConfig.imageIndex) as EFMatCorsiStimulusSetItemSprite).sprite;
        }

        private void PresentSubview(EFMatCorsiStimulusItemView subview, EFMatCorsiStimulusItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present(null);
        }
    }
}
