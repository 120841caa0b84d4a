/*
 * Drives a single rule-switch stimulus view from three public fields that the caller assigns
 * before Present: the stimulus set, the item config and the scene elements. Present creates the
 * view once, shows it, and pushes a view config built from the item config. Later calls toggle the
 * label and the target through the same stored view. Letter-number items
 * (EFMatRuleSwitchItemConfig) become text stimuli, and every other item config becomes a sprite
 * with a colour looked up in the stimulus set. Feedback only hides the view and hands control
 * straight back to the caller.
 */
using UnityEngine;
using EFMat;
using EFMatCongruency;
using System;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchStimulusItemPresenter
    {
        /// <summary>
        /// Read only when Present runs, so assign these first. stimulusSet is read only on the
        /// sprite and colour path.
        /// </summary>
        public EFMatCongruencyStimulusSet stimulusSet;
        public EFMatCongruencyItemConfig stimulusConfig;
        public EFMatRuleSwitchStimulusItemViewElements stimElements;

        private EFMatRuleSwitchStimulusItemView stimView;
        /// <summary>
        /// Holds the callback passed to PresentTrialFeedback until FeedbackDone runs it.
        /// </summary>
        private Action _feedbacDone;

        /// <summary>
        /// Creation must come before Show and Present because both go through stimView. For the
        /// same reason, ShowSubviews and the visibility setters throw NullReferenceException if
        /// they are called before the first Present.
        /// </summary>
        public void Present()
        {
            Debug.Log($"[EFMatCountermandingStimulusItemPresenter] Present - stimulusSet: {stimulusSet}\n");
            CreateSubviews();
            ShowSubviews(true);
            PresentSubViews();
        }

        private void CreateSubviews()
        {
            // create subviews only if not already created
            if (stimView != null) return;

            // The view is bound to stimElements once, so reassigning stimElements after the first
            // Present has no effect.
            stimView = CreateSubview(stimElements, stimulusConfig);
        }

        public void ShowSubviews(bool show)
        {
            stimView.Show(show);
        }

        public void SetSubviewsLabelVisible(bool visible)
        {
            stimView.SetLabelVisible(visible);
        }

        public void SetSubviewsTargetVisible(bool visible)
        {
            stimView.SetTargetVisible(visible);
        }

        private EFMatRuleSwitchStimulusItemView CreateSubview(EFMatRuleSwitchStimulusItemViewElements elements, EFMatCongruencyItemConfig itemConfig)
        {
            var subview = new EFMatRuleSwitchStimulusItemView();
            subview.SetElements(elements);
            return subview;
        }

        private void PresentSubViews()
        {
            PresentSubview(stimView, SubviewConfig(stimulusConfig, stimulusSet));
        }

        private void PresentSubview(EFMatRuleSwitchStimulusItemView subview, EFMatRuleSwitchStimulusItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present();
        }

        private EFMatRuleSwitchStimulusItemViewConfig SubviewConfig(EFMatCongruencyItemConfig itemConfig, EFMatCongruencyStimulusSet stimSet)
        {
            // The pattern match picks the letter-number text path. Only an empty string is swapped
            // for "undefined": with problemValueA "" and problemValueB "7", the view later shows
            // "undefined7". A null value passes through unchanged.
            if (itemConfig is EFMatRuleSwitchItemConfig letNum)
            {
                var config = new EFMatRuleSwitchStimulusItemViewConfig()
                {
                    usingLetterNumber = true,
                    letterNumberStimA = letNum.problemValueA != "" ? letNum.problemValueA : "undefined",
                    letterNumberStimB = letNum.problemValueB != "" ? letNum.problemValueB : "undefined",
                    typeIndicator = letNum.trialType,
                };
                return config;
            }
            else
            {
                // Shape and colour path: the sprite and colour come from the stimulus set, and the
                // label shows problemType.
                var config = new EFMatRuleSwitchStimulusItemViewConfig()
                {
                    sprite = StimulusSprite(stimSet, itemConfig),
                    typeIndicator = itemConfig.problemType,
                    color = StimulusColor(stimSet, itemConfig),
                    usingLetterNumber = false,
                };

                return config;
            }

        }

        private Sprite StimulusSprite(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        {
            // The `as` cast yields null if the shape entry is not a sprite item, and reading
            // .sprite then throws NullReferenceException.
            var spriteInfo = stimSet.GetShape(itemConfig.usesShapesA, itemConfig.shapesIndex) as EFMatCongruencyStimulusSetItemSprite;
            return spriteInfo.sprite;
        }

        private Color StimulusColor(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        {
            // As with the sprite, a colour entry that does not implement the colour interface
            // makes .color throw.
            var colorInfo = stimSet.GetColor(itemConfig.useColorsA, itemConfig.colorsIndex) as IEFMatCongruencyStimulusSetItemColor;
            return colorInfo.color;
        }

        /// <summary>
        /// Hides the stimulus and invokes done synchronously, before this method returns; no
        /// feedback is drawn here.
        /// </summary>
        public void PresentTrialFeedback(EFMatCongruencyFeedbackProperties properties, Action done)
        {
            _feedbacDone = done;

            ShowSubviews(false);
            FeedbackDone();
        }

        private void FeedbackDone()
        {
            // Cleared after invoking so that a repeated FeedbackDone cannot run the same callback
            // twice.
            _feedbacDone?.Invoke();
            _feedbacDone = null;
        }
    }
}
