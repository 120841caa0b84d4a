/*
 * Plain per-item data from the presenter to the stimulus view; usingLetterNumber decides whether
 * the sprite and colour fields or the two text fields are read.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchStimulusItemViewConfig : ITaskViewConfig
    {
        public Sprite sprite;
        public Color color;
        public string typeIndicator;
        public bool usingLetterNumber;
        public string letterNumberStimA;
        public string letterNumberStimB;
    }
}
