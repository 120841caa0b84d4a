using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using Unity.Entities;
using UnityEngine;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Class for running the tutorial with hard coded display.
    /// Inherits from EFMatTutorialActivity.
    /// </summary>
    public class EFMatRuleSwitchTutorialActivity: EFMatTutorialActivity
    {
        protected override void PlayTutorial()
        {
            Debug.Log("[EFMatRuleSwitchTutorialActivity] PlayTutorial\n");
            // Starts the view built by CreateTutorialView; its cues arrive through the keyframe
            // sequence events.
            _tutorialView.Play();
        }

        protected override EFMatTutorialView CreateTutorialView()
        {
            // Supplies the rule-switch view so the tutorial plays this view's fixed stimuli and
            // cues.
            return new EFMatRuleSwitchTutorialView();
        }
        
    }
}
