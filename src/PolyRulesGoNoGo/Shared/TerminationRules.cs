/*
 * Defines the conditions that end a task run and a HUD that shows progress toward them.
 * ITerminationRules exposes which checks are enabled and which are shown, plus their thresholds.
 * Its default methods combine four checks (trial count, elapsed time, error count and accuracy),
 * and any single one can end the run. DefaultTerminationRules turns every check off, while
 * CustomTerminationRules exposes each setting as a property. TaskViewInfoHud takes a rule set in
 * Setup to decide which panels are visible and receives counts through Refresh. Every frame it
 * redraws its text and bar from the last values it received.
 */
using System;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Modifiers;
using RALNOFEN.RenderableObjects;
using RALNOFEN.RenderableObjects.Displayables;
using RALNOFEN.Utility;
using RALNOFEN.Utility.TypeExtensions;
using UnityEngine;

namespace PolyRulesGoNoGo.Shared
{
    public interface ITerminationRules : IPropertyGroup
    {
        bool UseTrialCount { get; }
        bool ShowTrialCount { get; }
        int MaxTrialCount { get; }
        bool UseTimer { get; }
        bool ShowTimer { get; }
        double TimerDuration { get; }
        bool UseErrorCount { get; }
        bool ShowErrorCount { get; }
        bool ShowErrorCountOutOfTotal { get; }
        int ErrorCountThreshold { get; }
        bool UseAccuracy { get; }
        bool ShowAccuracy { get; }
        bool ShowAccuracyPercent { get; }
        double AccuracyThreshold { get; }
        
        /// <summary>
        /// Evaluates the checks in order (trial count, time, errors, accuracy) and stops at the
        /// first one that is met.
        /// </summary>
        public bool ShouldTerminate(ITerminationRulesInfoSource infoSource)
        {
            return ShouldTerminateByTrialCount(infoSource) || ShouldTerminateByTime(infoSource) || ShouldTerminateByErrors(infoSource) || ShouldTerminateByAccuracy(infoSource);
        }
        
        public bool ShouldTerminateByTrialCount(ITerminationRulesInfoSource infoSource)
        {
            // Ends the run once TrialCount reaches MaxTrialCount; with a maximum of 30 it ends at
            // the 30th trial.
            if (!UseTrialCount || infoSource.TrialCount < MaxTrialCount)
            {
                return false;
            }
            return true;
        }
        
        public bool ShouldTerminateByTime(ITerminationRulesInfoSource infoSource)
        {
            // The difference is divided by 1000, the same scaling the HUD countdown uses. For
            // example, 31,000 elapsed gives 31, which exceeds a duration of 30.
            var minutes = (Epoch.Time - infoSource.StartTime) / 1000d;
            // The comparison is strict, so reaching exactly TimerDuration does not end the run.
            return UseTimer && minutes > TimerDuration;
        }
        
        public bool ShouldTerminateByErrors(ITerminationRulesInfoSource infoSource)
        {
            // Reaching the threshold ends the run: with a threshold of 3, it ends on the third
            // error.
            if (!UseErrorCount || infoSource.ErrorCount < ErrorCountThreshold)
            {
                return false;
            }
            return true;
        }

        public bool ShouldTerminateByAccuracy(ITerminationRulesInfoSource infoSource)
        {
            // With no trials there is no accuracy yet, and this also keeps the division below from
            // dividing by zero.
            if (infoSource.TrialCount <= 0)
            {
                return false;
            }
            // The check applies from the first trial onward. With a threshold of 0.3, 2 correct
            // out of 10 gives 0.2 and ends the run, and so does a single wrong first trial (0/1).
            var accuracy = (double)infoSource.AccuracyCorrectCount / infoSource.TrialCount;
            return UseAccuracy && accuracy < AccuracyThreshold;
        }
    }

    /// <summary>
    /// Every Use flag is false, so ShouldTerminate never returns true. With the HUD, the error and
    /// accuracy panels show, but the bar stays hidden because it needs a flag that is both used and
    /// shown.
    /// </summary>
    [PropertyChoiceTitle("Default", "Default")]
    public class DefaultTerminationRules : CommonPropertyGroup, ITerminationRules
    {
        public bool UseTrialCount => false;
        public bool ShowTrialCount => false;
        public int MaxTrialCount => -1;
        public bool UseTimer => false;
        public bool ShowTimer => true;
        public double TimerDuration => -1;
        public bool UseErrorCount => false;
        public bool ShowErrorCount => true;
        public bool ShowErrorCountOutOfTotal => true;
        public int ErrorCountThreshold => -1;
        public bool UseAccuracy => false;
        public bool ShowAccuracy => true;
        public bool ShowAccuracyPercent => false;
        public double AccuracyThreshold => -1;
    }

    /// <summary>
    /// Each class-level attribute names one property via nameof and gives its label. Each property
    /// repeats that name in DisplayInputField.
    /// </summary>
    [PropertyChoiceTitle("Custom", "Custom")]
    [BoolDisplay(nameof(UseTrialCount), "Enable Termination After # Trials", false)]
    [BoolDisplay(nameof(ShowTrialCount), "Show # Trials Progress", true)]
    [IntFieldDisplay(nameof(MaxTrialCount), "Max # Trials", 30, 1)]
    [BoolDisplay(nameof(UseTimer), "Enable Termination After Timer", false)]
    [BoolDisplay(nameof(ShowTimer), "Show Timer Bar", true)]
    [DoubleFieldDisplay(nameof(TimerDuration), "Timer Duration", 30, 0, double.MaxValue, "s")]
    [BoolDisplay(nameof(UseErrorCount), "Enable Termination After # Errors", false)]
    [BoolDisplay(nameof(ShowErrorCount), "Show Error Count", true)]
    [IntFieldDisplay(nameof(ErrorCountThreshold), "# Errors Threshold", 3, 1)]
    [BoolDisplay(nameof(ShowErrorCountOutOfTotal), "Show # Errors Threshold", true)]
    [BoolDisplay(nameof(UseAccuracy), "Enable Termination When Low Accuracy", false)]
    [BoolDisplay(nameof(ShowAccuracy), "Show Accuracy", true)]
    [BoolDisplay(nameof(ShowAccuracyPercent), "Show Accuracy as Percent", false)]
    [DoubleFieldDisplay(nameof(AccuracyThreshold), "Accuracy Threshold", .3, 0, 1)]
    public class CustomTerminationRules : CommonPropertyGroup, ITerminationRules
    {
        [DisplayInputField(nameof(UseTrialCount))]
        public bool UseTrialCount { get; set; }
        [DisplayInputField(nameof(ShowTrialCount))]
        public bool ShowTrialCount { get; set; }
        [DisplayInputField(nameof(MaxTrialCount))]
        public int MaxTrialCount { get; set; }
        [DisplayInputField(nameof(UseTimer))]
        public bool UseTimer { get; set; }
        [DisplayInputField(nameof(ShowTimer))]
        public bool ShowTimer { get; set; }
        [DisplayInputField(nameof(TimerDuration))]
        public double TimerDuration { get; set; }
        [DisplayInputField(nameof(UseErrorCount))]
        public bool UseErrorCount { get; set; }
        [DisplayInputField(nameof(ShowErrorCount))]
        public bool ShowErrorCount { get; set; }
        [DisplayInputField(nameof(ErrorCountThreshold))]
        public int ErrorCountThreshold { get; set; }
        [DisplayInputField(nameof(ShowErrorCountOutOfTotal))]
        public bool ShowErrorCountOutOfTotal { get; set; }
        [DisplayInputField(nameof(UseAccuracy))]
        public bool UseAccuracy { get; set; }
        [DisplayInputField(nameof(ShowAccuracy))]
        public bool ShowAccuracy { get; set; }
        [DisplayInputField(nameof(ShowAccuracyPercent))]
        public bool ShowAccuracyPercent { get; set; }
        [DisplayInputField(nameof(AccuracyThreshold))]
        public double AccuracyThreshold { get; set; }
    }
    
    public class TaskViewInfoHud : MonoBehaviour
    {

        [SerializeField] private GameObject accuracyPanel;
        [SerializeField] private TMPro.TMP_Text accuracyPanelText;
        [SerializeField] private GameObject errorsPanel;
        [SerializeField] private TMPro.TMP_Text errorsPanelText;
        [SerializeField] private GameObject timerBar;
        [SerializeField] private TMPro.TMP_Text timerBarText;
        [SerializeField] private UnityEngine.UI.Image timerBarFill;

        /// <summary>
        /// Until Setup runs, the default rules apply, so Update shows plain counts and hides the
        /// bar.
        /// </summary>
        private ITerminationRules terminationRules = new DefaultTerminationRules();
        
        /// <summary>
        /// The value -1 marks that no start time has been received; the timer branch treats any
        /// value of 0 or below as not started.
        /// </summary>
        private double startTimeEpoch = -1;
        private int errorCount;
        private int accuracyCorrectCount;
        private int trialCount;

        /// <summary>
        /// The accuracy and error panels follow their Show flags. The bar appears if either the
        /// trial-count display or the timer display is both enabled and shown.
        /// </summary>
        public void Setup(ITerminationRules terminationRules)
        {
            this.terminationRules = terminationRules;
            accuracyPanel.gameObject.SetActive(terminationRules.ShowAccuracy);
            errorsPanel.gameObject.SetActive(terminationRules.ShowErrorCount);
            timerBar.gameObject.SetActive((terminationRules.UseTimer && terminationRules.ShowTimer) ||
                                          (terminationRules.UseTrialCount && terminationRules.ShowTrialCount));
        }

        /// <summary>
        /// Only caches a snapshot here; drawing happens in Update, which keeps showing these values
        /// until the next Refresh.
        /// </summary>
        public void Refresh(ITerminationRulesInfoSource infoSource)
        {
            startTimeEpoch = infoSource.StartTime;
            accuracyCorrectCount = infoSource.AccuracyCorrectCount;
            trialCount = infoSource.TrialCount;
            errorCount = infoSource.ErrorCount;
        }

        private void Update()
        {
            // Unity's bool conversion skips references that are unassigned or destroyed.
            if (errorsPanelText)
            {
                // Shows the count against its threshold, such as "2/3", only when error
                // termination is enabled.
                if (terminationRules.UseErrorCount && terminationRules.ShowErrorCountOutOfTotal)
                {
                    errorsPanelText.text = $"{errorCount}/{terminationRules.ErrorCountThreshold}";
                }
                else
                {
                    errorsPanelText.text = $"{errorCount}";
                }
            }

            if (accuracyPanelText)
            {
                if (terminationRules.ShowAccuracyPercent)
                {
                    float percent = 1f;
                    // With no trials, the value stays at its initial 1, which avoids dividing by
                    // zero.
                    if (trialCount != 0)
                    {
                        percent = 1f - (float)accuracyCorrectCount / trialCount;
                    }
                    accuracyPanelText.text = $"{percent:F1}%";
                }
                else
                {
                    // Shows correct against total, such as "7/10".
                    accuracyPanelText.text = $"{accuracyCorrectCount}/{trialCount}";
                }
            }

            if (timerBar)
            {
                // Trial progress takes priority over the timer when both are enabled and shown.
                if (terminationRules.UseTrialCount && terminationRules.ShowTrialCount)
                {
                    // The bar fills with the trial fraction; 15 of 30 fills it halfway.
                    timerBarFill.fillAmount = (float) trialCount / terminationRules.MaxTrialCount;
                    timerBarText.text = $"Progress: {trialCount} / {terminationRules.MaxTrialCount}";
                }
                else if (terminationRules.UseTimer && terminationRules.ShowTimer)
                {
                    if (startTimeEpoch > 0)
                    {
                        // Time left is the duration minus elapsed/1000, clamped at 0. A duration
                        // of 30 with 12,300 elapsed leaves 17.7, which N0 displays as "18".
                        var secondsLeft =
                            Mathf.Max(0, (float) (terminationRules.TimerDuration - (Epoch.Time - startTimeEpoch) / 1000));
                        // The fill shrinks from 1 toward 0 as time runs out.
                        timerBarFill.fillAmount = (float) (secondsLeft / terminationRules.TimerDuration);
                        timerBarText.text = $"Time Left: {secondsLeft:N0}";
                    }
                    else
                    {
                        // Before a start time arrives, the bar stays full and the text shows the
                        // whole duration.
                        timerBarFill.fillAmount = 1;
                        timerBarText.text = $"Time Left: {terminationRules.TimerDuration}";
                    }
                }
            }
        }
    }
}
