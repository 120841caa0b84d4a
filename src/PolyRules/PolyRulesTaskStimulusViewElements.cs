/*
 * Scene references for the stimulus view: the container, the shape, the rule text, one indicator
 * per rule kind, and the text background.
 */
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PolyRules
{
    public class PolyRulesTaskStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform Container;

        public Shape StimulusShape;
        public TMP_Text RulesText;
        
        public PolyRulesTaskStimulusViewRuleIndicator ShapeRuleIndicator;
        public PolyRulesTaskStimulusViewRuleIndicator ColorRuleIndicator;
        public PolyRulesTaskStimulusViewRuleIndicator TextureRuleIndicator;
        public PolyRulesTaskStimulusViewRuleIndicator SizeRuleIndicator;
        public PolyRulesTaskStimulusViewRuleIndicator ChildCountRuleIndicator;

        public Image RuleTextBg;
        
        void Awake()
        {
            // The container starts hidden until the stimulus view's DoPresent activates it, so
            // nothing shows before the first trial.
            Container.gameObject.SetActive(false);
        }
    }
}
