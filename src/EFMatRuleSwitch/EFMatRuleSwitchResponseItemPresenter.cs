/*
 * Drives the two response options, A and B, of the rule-switch response view. Present binds the
 * view elements once, then on every call shows both subviews again, builds a fresh view config for
 * each, and clears any selected highlight. Each config holds either a letter/number string or a
 * shape sprite plus a color taken from the stimulus set. The owning response view must fill the
 * public fields before calling Present, and the state methods below use subviews that only Present
 * creates.
 */
using System;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using UnityEngine;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Presenter for the subview response items.
    /// </summary>
    public class EFMatRuleSwitchResponseItemPresenter
    {
        public EFMatCongruencyStimulusSet   stimulusSet;
        public EFMatCongruencyItemConfig    responseAConfig;
        public EFMatCongruencyItemConfig    responseBConfig;

        public EFMatRuleSwitchResponseItemViewElements     responseAElements;
        public EFMatRuleSwitchResponseItemViewElements     responseBElements;

        public EFMatRuleSwitchTimingConfig  ruleSwitchTimingConfig;
        
        private EFMatRuleSwitchResponseItemView             responseAView;
        private EFMatRuleSwitchResponseItemView             responseBView;

        private Action                                      _feedbacDone;
        
        public void Present()
        {

            Debug.Log($"[EFMatRuleSwitchResponseItemPresenter] Present - stimulusSet: {stimulusSet}\n");

            CreateSubviews();
            ShowSubviews(true);
            PresentSubViews();
            // Clears darkening left over from a previous trial's selection, since the subview
            // objects are reused.
            ResetSelectedState();
        }

        private void CreateSubviews()
        {
            // Subviews are created only on the first Present; later calls reuse them, and only
            // their configs change.
            if (responseAView != null) return;
            responseAView = CreateSubview(responseAElements, responseAConfig);
            responseBView = CreateSubview(responseBElements, responseBConfig);
        }
        
        public void ShowSubviews(bool show)
        {
            responseAView.Show(show);
            responseBView.Show(show);
        }

        private EFMatRuleSwitchResponseItemView CreateSubview(EFMatRuleSwitchResponseItemViewElements elements, EFMatCongruencyItemConfig itemConfig)
        {
            EFMatRuleSwitchResponseItemView subview = new EFMatRuleSwitchResponseItemView();
            subview.SetElements(elements);
            return subview;
        }

        private void PresentSubViews()
        {
            PresentSubview(responseAView, SubviewConfig(responseAConfig, stimulusSet));
            PresentSubview(responseBView, SubviewConfig(responseBConfig, stimulusSet));
        }

        private void PresentSubview(EFMatRuleSwitchResponseItemView subview, EFMatRuleSwitchResponseItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present();
        }

        private EFMatRuleSwitchResponseItemViewConfig SubviewConfig(EFMatCongruencyItemConfig itemConfig, EFMatCongruencyStimulusSet stimSet)
        {
            //If the stims are letters/numbers, create a new view config based on the RuleConfig
            EFMatRuleSwitchItemConfig itemConfigLN = itemConfig as EFMatRuleSwitchItemConfig;
            Debug.Log(itemConfigLN);
            // The as-cast yields null for plain congruency item configs, which then take the shape
            // path below.
            if (itemConfigLN != null)
            {
                Debug.Log("ResponseA: " + itemConfigLN.responseStringA);
                Debug.Log("ResponseB: " + itemConfigLN.responseStringB);
                // Shows the first non-empty response string. With responseStringA "" and
                // responseStringB "7" the subview shows "7"; with both empty it shows "undefined".
                // Sprite and color are left unset on this path.
                return new EFMatRuleSwitchResponseItemViewConfig()
                {
                    usingLetterNumber = true,
                    //There are 2 response strings due to the inner/outer stimulus config system.
                    //When outer, the responses are what would otherwise be the inner responses
                    letterNumberResponse = itemConfigLN.responseStringA != "" ? itemConfigLN.responseStringA : (itemConfigLN.responseStringB != "" ? itemConfigLN.responseStringB : "undefined")
                };
            }
            
            //Otherwise, use the shape stims for the response config
            return new EFMatRuleSwitchResponseItemViewConfig()
            {
                sprite          = StimulusSprite(stimSet, itemConfig),
                color           = this.StimulusColor(stimSet, itemConfig),
            };
        }
        
        private Sprite StimulusSprite(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        {
            // usesShapesA chooses the A or B shape set and shapesIndex the item within it; the
            // item is expected to be a sprite item.
            return (stimSet.GetShape(itemConfig.usesShapesA, itemConfig.shapesIndex) as EFMatCongruencyStimulusSetItemSprite).sprite;
        }

        private Color StimulusColor(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        { 
            // Uses the same selection scheme as the sprite, with useColorsA and colorsIndex.
            return (stimSet.GetColor(itemConfig.useColorsA, itemConfig.colorsIndex) as IEFMatCongruencyStimulusSetItemColor).color;
        }
        //Changes the image opacity to indicate enabled/disabled state
        public void ShowEnabledState(bool enabled)
        {
            Debug.Log($"Show enabled state: {enabled}\n");
            // Both options are dimmed or restored together; the alpha values are set in the item
            // view's ShowEnabled.
            responseAView.ShowEnabled(enabled);
            responseBView.ShowEnabled(enabled);
        }

        public void ShowSelectedState(int buttonIndex)
        {
            Debug.Log($"Show selected state: {buttonIndex}\n");
            // Index 0 highlights A and any other value highlights B. The other option is not
            // cleared here, so only ResetSelectedState removes an earlier highlight.
            if (buttonIndex == 0)
            {
                responseAView.ShowSelected(true);
            }
            else
            {
                responseBView.ShowSelected(true);
            }
        }

        public void ResetSelectedState()
        {
            responseAView.ShowSelected(false);
            responseBView.ShowSelected(false);
        }

        //Hides the ResponseItems and signals that the feedback is done
        public void PresentTrialFeedback(EFMatCongruencyFeedbackProperties properties, Action done)
        {
            // The callback is stored only so FeedbackDone can invoke and clear it; feedback here
            // finishes synchronously once both options are hidden.
            _feedbacDone = done;
            ShowSubviews(false);
            FeedbackDone();
        }
        
        private void FeedbackDone()
        {
            // Clearing the field after the call means each PresentTrialFeedback fires its callback
            // once.
            _feedbacDone?.Invoke();
            _feedbacDone = null;
        }
    }
}
