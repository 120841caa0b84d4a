/*
 * Settings group that exposes only the trial-count and timer termination options for editing, with
 * defaults of 20 trials and 30 seconds. The error-count and accuracy members exist because the
 * shared termination-rules interface requires them. They carry no input-field attributes, so they
 * keep their C# defaults (false and zero) unless code assigns them.
 */
using System;
using RALNOFEN.Parameters;

namespace GoNoGo
{
    [PropertyChoiceTitle("General", "General", ChoiceRenderingModifier.None)]
    [BoolDisplay(nameof(UseTrialCount), "Enable Termination After # Trials", true)]
    [BoolDisplay(nameof(ShowTrialCount), "Show # Trials Progress", true)]
    [IntFieldDisplay(nameof(MaxTrialCount), "Max # Trials", 20, 1, int.MaxValue, "")]

    [BoolDisplay(nameof(UseTimer), "Enable Termination After Timer", false)]
    [BoolDisplay(nameof(ShowTimer), "Show Timer Bar", false)]
    [DoubleFieldDisplay(nameof(TimerDuration), "Timer Duration", 30, 0d, double.MaxValue, "s")]
    public class GoNoGoGeneralTerminationRules : CommonPropertyGroup, PolyRulesGoNoGo.Shared.ITerminationRules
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

        /// <summary>
        /// These have no editor field in this group, so UseErrorCount and UseAccuracy stay false
        /// unless set in code.
        /// </summary>
        public bool UseErrorCount { get; set; }
        public bool ShowErrorCount { get; set; }
        public int ErrorCountThreshold { get; set; }
        public bool ShowErrorCountOutOfTotal { get; set; }

        public bool UseAccuracy { get; set; }
        public bool ShowAccuracy { get; set; }
        public bool ShowAccuracyPercent { get; set; }
        public double AccuracyThreshold { get; set; }

    }
}
