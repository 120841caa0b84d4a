/*
 * Presents the GoNoGo task view and feeds its info HUD, which takes one rule set and one info
 * object, from two separate sources: collectible and navigation. DoPresent sets up the session
 * timer debug text and merges the two rule sets once. RefreshInfo, called from GoNoGoTask before
 * each trial, merges the two counters the same way.
 */
using PolyRulesGoNoGo.Shared;
using TaskPattern;
using UnityEngine;

namespace GoNoGo
{
    public class GoNoGoTaskView : GeneralTaskView
    {
        private GoNoGoTaskViewElements _elements => Elements as GoNoGoTaskViewElements;
        private GoNoGoTaskViewConfig _config => Config as GoNoGoTaskViewConfig;

        /// <summary>
        /// Public read-only access to the elements; null if Elements is some other type.
        /// </summary>
        public GoNoGoTaskViewElements GetElements => _elements;

        protected override bool DoPresent()
        {
            _elements.SessionTimerDebugText.SetShow(_config.showDebugInfo);
            _elements.SessionTimerDebugText.SetSessionTimerKey(_config.sessionTimerKey);

            ITerminationRules originalRulesCollectible = _config.TerminationRulesCollectible;
            ITerminationRules originalRulesNav = _config.TerminationRulesNav;
            // Trial count, timer and accuracy settings come from the collectible rules and error
            // count settings from the nav rules, so the HUD shows collectible accuracy beside nav
            // errors.
            CustomTerminationRules customRules = new CustomTerminationRules
            {
                UseTrialCount = originalRulesCollectible.UseTrialCount,
                ShowTrialCount = originalRulesCollectible.ShowTrialCount,
                MaxTrialCount = originalRulesCollectible.MaxTrialCount,
                UseTimer = originalRulesCollectible.UseTimer,
                ShowTimer = originalRulesCollectible.ShowTimer,
                TimerDuration = originalRulesCollectible.TimerDuration,
                
                UseErrorCount = originalRulesNav.UseErrorCount,
                ShowErrorCount = originalRulesNav.ShowErrorCount,
                ShowErrorCountOutOfTotal = originalRulesNav.ShowErrorCountOutOfTotal,
                ErrorCountThreshold = originalRulesNav.ErrorCountThreshold,
                
                // for collectibles
                UseAccuracy = originalRulesCollectible.UseAccuracy,
                ShowAccuracy = originalRulesCollectible.ShowAccuracy,
                ShowAccuracyPercent = originalRulesCollectible.ShowAccuracyPercent,
                AccuracyThreshold = originalRulesCollectible.AccuracyThreshold,
            };
            
            _elements.InfoHud.Setup(customRules);

            return false;
        }

        /// <summary>
        /// called by task's scripts to avoid responsibility of knowing the details of how view processes and shows things
        ///  By using an ITerminationRulesInfoSource to help get the correct Shared.TerminationRulesInfo
        /// </summary>
        /// <param name="collectibleInfoSource"></param>
        /// <param name="navInfoSource"></param>
        public virtual void RefreshInfo(ITerminationRulesInfoSource collectibleInfoSource, ITerminationRulesInfoSource navInfoSource)
        {
            // Matches the split in DoPresent: start time, correct count and trial count come from
            // the collectible source, errors from the nav source.
            var sourceInfo = new TerminationRulesInfo()
            {
                StartTime = collectibleInfoSource.StartTime,
                ErrorCount = navInfoSource.ErrorCount,
                AccuracyCorrectCount = collectibleInfoSource.AccuracyCorrectCount,
                TrialCount = collectibleInfoSource.TrialCount
            };
            _elements.InfoHud.Refresh(sourceInfo);
            
        }
    }
}
