/*
 * Shows the two response items, A and B, of a Corsi distractor trial. Present builds the two item
 * views from the assigned view elements the first time, then on every call shows them and gives
 * each a sprite taken from the stimulus set. PresentTrialFeedback hides both and calls the
 * completion callback at once. The public fields must be set before Present, since the subviews
 * and their configs read them.
 */
using System;
using System.Runtime.CompilerServices;
using EFMat;
using EFMatCongruency;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemPresenter
    {
        public EFMat.EFMatCongruencyStimulusSet stimulusSet;

        public EFMatCongruencyItemConfig responseAConfig;
        public EFMatCongruencyItemConfig responseBConfig;

        public EFMatCorsiDistractorResponseItemViewElements responseAElements;
        public EFMatCorsiDistractorResponseItemViewElements responseBElements;

        public EFMatCorsiDistractorTimingConfig timingConfig;

        private EFMatCorsiDistractorResponseItemView responseAView;
        private EFMatCorsiDistractorResponseItemView responseBView;

        private System.Action _feedbacDone;

        public void Present()
        {
            Debug.Log($"[EFMatCorsiDistractorResponseItemPresenter] Present - stimulusSet: {stimulusSet}\n");
            CreateSubviews();
            ShowSubviews(true);
            PresentSubViews();
            ResetSelectedState();
        }

        void CreateSubviews()
        {
            //  already created - assume it's time to present
            if(responseAView != null)
            {
                // Because of this early return, changing responseAElements or responseBElements
                // after the first Present does not rebind the existing views.
                return;
            }
            responseAView = CreateSbuview(responseAElements, responseAConfig);
            responseBView = CreateSbuview(responseBElements, responseBConfig);
        }

        public void ShowSubviews(bool show)
        {
            responseAView.Show(show);
            responseBView.Show(show);
        }

        /// <summary>
        /// Each view is bound here only to its elements; its content config is set on every
        /// presentation in PresentSubview.
        /// </summary>
        EFMatCorsiDistractorResponseItemView CreateSbuview(EFMatCorsiDistractorResponseItemViewElements elements, EFMatCongruencyItemConfig itemConfig)
        {
            var result = new EFMatCorsiDistractorResponseItemView();
            result.SetElements(elements);
            
            return result;
        }

        void PresentSubViews()
        {
            PresentSubview(responseAView, SubviewConfig(responseAConfig, this.stimulusSet));
            PresentSubview(responseBView, SubviewConfig(responseBConfig, this.stimulusSet));
        }

        void PresentSubview(EFMatCorsiDistractorResponseItemView subview, EFMatCorsiDistractorResponseItemViewConfig itemConfig)
        {
            // The config is set first because the item view's DoPresent reads the sprite from it.
            subview.SetConfig(itemConfig);
            subview.Present(null);
        }

        /// <summary>
        /// Both responses share the stimulus set; each item config chooses which image group of it
        /// is used.
        /// </summary>
        EFMatCorsiDistractorResponseItemViewConfig SubviewConfig(EFMatCongruencyItemConfig itemConfig, EFMatCongruencyStimulusSet stimSet)
        {
            var subConfig = new EFMatCorsiDistractorResponseItemViewConfig();
            subConfig.sprite = StimulusSprite(stimSet, itemConfig);
            subConfig.color = this.StimulusColor(stimSet, itemConfig);
            return subConfig;
        }

        Sprite StimulusSprite(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        {
            // Responses take index 1 of the chosen image group, while the stimulus view takes
            // index 0; a non-sprite item makes the cast null and reading sprite then throws.
            var stimSetImage = stimSet.GetImage(itemConfig.useImagesA, 1) as EFMat.EFMatCongruencyStimulusSetItemSprite;
            return stimSetImage.sprite;
        }

        Color StimulusColor(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        {
            return Color.clear;
        }

        public void ShowEnabledState(bool enabled)
        {
        }

        public void ShowSelectedState(int buttonIndex)
        {
        }

        public void ResetSelectedState()
        {
        }

        public void PresentTrialFeedback(EFMatCongruencyFeedbackProperties properties, Action done)
        {
            // The callback is stored before hiding so FeedbackDone can call it; it runs
            // synchronously, before this method returns.
            _feedbacDone = done;
            ShowSubviews(false);
            FeedbackDone();
        }

        void FeedbackDone()
        {
            // Cleared after invoking so a second FeedbackDone call does nothing.
            _feedbacDone?.Invoke();
            _feedbacDone = null;
        }
    }
}
