/*
 * Counterpart of the general rules group: it exposes the error-count and accuracy termination
 * options for editing. It leaves the trial-count and timer members, which the shared
 * termination-rules interface requires, without input fields. The attribute defaults are a
 * threshold of 3 errors and an accuracy threshold of 0.3, bounded to 0 through 1.
 */
using RALNOFEN.Parameters;

namespace GoNoGo
{
    [PropertyChoiceTitle("Custom", "Custom", ChoiceRenderingModifier.None)]
    [BoolDisplay(nameof(UseErrorCount), "Enable Termination After # Errors", false)]
    [BoolDisplay(nameof(ShowErrorCount), "Show Error Count", true)]
    [IntFieldDisplay(nameof(ErrorCountThreshold), "# Errors Threshold", 3, 1, int.MaxValue, "")]
    [BoolDisplay(nameof(ShowErrorCountOutOfTotal), "Show # Errors Threshold", true)]

    [BoolDisplay(nameof(UseAccuracy), "Enable Termination When Low Accuracy", false)]
    [BoolDisplay(nameof(ShowAccuracy), "Show Accuracy", true)]
    [BoolDisplay(nameof(ShowAccuracyPercent), "Show Accuracy as Percent", false)]
    [DoubleFieldDisplay(nameof(AccuracyThreshold), "Accuracy Threshold", 0.3, 0, 1, "")]

    public class GoNoGoPerformanceTerminationRules : CommonPropertyGroup, PolyRulesGoNoGo.Shared.ITerminationRules
    {

        /// <summary>
        /// These satisfy the interface only. With no input fields they keep false and zero unless
        /// code assigns them, so this group does not turn on trial or timer termination by itself.
        /// </summary>
        public bool UseTrialCount { get; set; }
        public bool ShowTrialCount { get; set; }
        public int MaxTrialCount { get; set; }

        public bool UseTimer { get; set; }
        public bool ShowTimer { get; set; }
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
        /// <summary>
        /// A fraction, not a percent: 0.3 stands for 30% however ShowAccuracyPercent chooses to
        /// display it.
        /// </summary>
        [DisplayInputField(nameof(AccuracyThreshold))]
        public double AccuracyThreshold { get; set; }
    }
}
