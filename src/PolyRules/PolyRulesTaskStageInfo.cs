/*
 * Declares the editable settings of a PolyRules stage. Each scalar is bound to a field display
 * whose attribute gives its label, default and allowed range. Three property groups are each
 * picked from the choices their AppendSelection attribute lists. PolyRulesTaskBootstrapper copies
 * these values into the task config.
 */
using CoreSessionTimer;
using PolyRules;
using PolyRulesGoNoGo.Shared;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// A PolyRules stage of a battery: the settings PolyRulesTaskBootstrapper turns into the task
    /// config. Its settings head the PolyRules trial log, and its type keys the context id the
    /// PolyRules tutorial sequencing runs under. Property groups left out of the battery JSON take
    /// their first choice with its defaults.
    /// </summary>
    [PropertyChoiceTitle("PolyRules Task", "PolyRulesTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "PolyRules Task")]
    [BoolDisplay("UseTutorial", "Use Tutorial", false)]
    [DoubleFieldDisplay("TrialTimeoutTime", "Trial Timeout Time", 5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("StimDisplayTime", "Stimulus Display Time", 2, 0, double.MaxValue, "s")]
    [IntFieldDisplay("MinTrialsBetweenSwaps", "Min Trials Between Swaps", 0, 0, int.MaxValue, "")]
    [IntFieldDisplay("MaxTrialsBetweenSwaps", "Max Trials Between Swaps", 0, 0, int.MaxValue, "")]
    [DoubleFieldDisplay("SwapCurveRadius", "Swap Curve Radius", 100, 0, double.MaxValue, "px")]
    [DoubleFieldDisplay("SwapDuration", "Swap Duration", 0.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("AccuracyScoringAlpha", "Accuracy Scoring Alpha", 1, 0, double.MaxValue, "")]
    [BoolDisplay("ShowSessionDebugInfo", "Show Session Debug Info", false)]
    public class PolyRulesTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "PolyRules Task";
        /// <summary>
        /// Both the display text and the display name show the user-entered StageLabel, which
        /// defaults to "PolyRules Task".
        /// </summary>
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        [DisplayInputField("UseTutorial")]
        public bool UseTutorial { get; set; }
        /// <summary>
        /// The display attributes keep both times at 0 seconds or more, with defaults of 5 and 2.
        /// </summary>
        [DisplayInputField("TrialTimeoutTime")]
        public double TrialTimeoutTime { get; set; }
        [DisplayInputField("StimDisplayTime")]
        public double StimDisplayTime { get; set; }
        /// <summary>
        /// With both swap bounds at their default of 0, the dataset schedules no answer swaps. When
        /// a maximum is set, a minimum below 1 is raised to 1. For example, Min 2 and Max 4 draw a
        /// gap of 2, 3 or 4 trials.
        /// </summary>
        [DisplayInputField("MinTrialsBetweenSwaps")]
        public int MinTrialsBetweenSwaps { get; set; }
        [DisplayInputField("MaxTrialsBetweenSwaps")]
        public int MaxTrialsBetweenSwaps { get; set; }
        [DisplayInputField("SwapCurveRadius")]
        public double SwapCurveRadius { get; set; }
        [DisplayInputField("SwapDuration")]
        public double SwapDuration { get; set; }
        [DisplayInputField("AccuracyScoringAlpha")]
        public double AccuracyScoringAlpha { get; set; }
        [DisplayInputField("ShowSessionDebugInfo")]
        public bool ShowSessionDebugInfo { get; set; }

        /// <summary>
        /// PolyRulesTrialGenerationProperties is the only choice listed for trial generation.
        /// </summary>
        [AppendSelection(typeof(PolyRulesTrialGenerationProperties))]
        public ITrialGenerationProperties TrialGenerationProps { get; set; }

        [AppendSelection(typeof(DefaultTerminationRules), typeof(CustomTerminationRules))]
        public ITerminationRules TerminationRules { get; set; }

        [AppendSelection(typeof(NullSessionTimedTaskProperties), typeof(GeneralSessionTimedTaskProperties))]
        public ISessionTimedTaskProperties SessionTimedTaskProperties { get; set; }
    }
}
