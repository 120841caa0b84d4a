/*
 * Shows the stimulus shape and the current rule text. It marks each rule's indicator by whether
 * that rule is present and whether it is negated, and tints the text background red when any rule
 * is negated. Presenting feedback hides the stimulus, and the "Stim" key shows or hides it on
 * request.
 */
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PolyRules
{
    public class PolyRulesTaskStimulusView
        : GeneralTaskView, ITaskTrialFeedback
    {
        private PolyRulesTaskStimulusViewElements _elements
            => Elements as PolyRulesTaskStimulusViewElements;
        private PolyRulesTaskStimulusViewConfig _config
            => Config as PolyRulesTaskStimulusViewConfig;

        protected override bool DoPresent()
        {
            _elements.Container.gameObject.SetActive(true);
            _elements.StimulusShape.gameObject.SetActive(true);
            
            // Old children are destroyed before rebuilding, so earlier stimuli don't stack.
            _elements.StimulusShape.DestroyChildren();
            _elements.StimulusShape.BuildShape(_config.ViewItemConfig.Stimulus);

            _elements.RulesText.text = _config.ViewItemConfig.RuleSet.DisplayText;

            UpdateRuleIndicators(_config.ViewItemConfig);
            UpdateRuleTextBackgroundColor(_config.ViewItemConfig);

            return false;
        }

        private void UpdateRuleIndicators(PolyRulesTaskViewItemConfig config)
        {
            // The first argument is whether the rule is set and the second is whether it is
            // explicitly false. A null rule gives (false, false), because nullable == false is
            // false for null.
            _elements.ShapeRuleIndicator.SetIndicatorActive(config.RuleSet.Shape.HasValue, config.RuleSet.Shape == false);
            _elements.ColorRuleIndicator.SetIndicatorActive(config.RuleSet.Color.HasValue, config.RuleSet.Color == false);
            _elements.TextureRuleIndicator.SetIndicatorActive(config.RuleSet.Texture.HasValue, config.RuleSet.Texture == false);
            _elements.SizeRuleIndicator.SetIndicatorActive(config.RuleSet.Size.HasValue, config.RuleSet.Size == false);
            _elements.ChildCountRuleIndicator.SetIndicatorActive(config.RuleSet.ChildCount.HasValue, config.RuleSet.ChildCount == false);
        }

        private void UpdateRuleTextBackgroundColor(PolyRulesTaskViewItemConfig config)
        {
            // red if any rule is set to false
            if (config.RuleSet.Shape == false || config.RuleSet.Color == false || config.RuleSet.Texture == false || 
                config.RuleSet.Size == false || config.RuleSet.ChildCount == false)
            {
                // Both hex strings share the same alpha, so only the hue changes between the two
                // states.
                ColorUtility.TryParseHtmlString(redColorHex, out Color newColor);
                _elements.RuleTextBg.color = newColor;
            }
            else
            {
                ColorUtility.TryParseHtmlString(originalColorHex, out Color newColor);
                _elements.RuleTextBg.color = newColor;
            }
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done)
        {
            _elements.StimulusShape.gameObject.SetActive(false);
            done(this);
        }

        public override void ShowElement(string key, object content = null)
        {
            // Only the "Stim" key is handled. The Unity object check also skips a missing or
            // destroyed shape.
            if (key == "Stim" && _elements.StimulusShape)
                _elements.StimulusShape.gameObject.SetActive(true);
        }

        public override void HideElement(string key)
        {
            if (key == "Stim" && _elements.StimulusShape)
                _elements.StimulusShape.gameObject.SetActive(false);
        }

        private readonly string redColorHex = "#FF00004F";
        private readonly string originalColorHex = "#0000004F";
    }
}
