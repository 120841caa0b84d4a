/*
 * Describes a GoNoGo battery stage for display and for the battery JSON. The class attributes give
 * each setting its label and default, and each property's DisplayInputField ties back to one of
 * them by the same name string. Interface-typed properties are property groups, and their
 * AppendSelection lists the concrete types offered, so an omitted group becomes the first type
 * listed. Two static methods supply the labels for the nav dropdowns. GoNoGoGamifiedTaskStageInfo
 * derives from this class to add the game's bundles.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using CoreSessionTimer;
using GoNoGo;
using NewMuri;
using PolyRulesGoNoGo.Shared;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using TaskPattern.Algorithm.AdaptiveScan;

namespace Stimuli
{
    /// <summary>
    /// A GoNoGo stage of a battery: the settings GoNoGoTaskBootstrapper turns into the task config.
    /// Its settings head the GoNoGo trial logs, and its type keys the context id the GoNoGo
    /// tutorial sequencing runs under. Settings left out of the battery JSON take the defaults
    /// below; property groups left out take their first choice with its defaults.
    /// </summary>
    [PropertyChoiceTitle("GoNoGo Task", "GoNoGoTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "GoNoGo Task")]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [BoolDisplay("UseTutorial", "Use Tutorial", false)]
    [BoolDisplay("EnablePractice", "Enable Practice", false)]
    [BoolDisplay("EnableRemedial", "Enable Remedial", false)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", 1, 0, int.MaxValue, "")]
    [BoolDisplay("HideNavButtons", "Hide Nav Buttons", false)]
    [BoolDisplay("ShowPerStimuliTimerBar", "Show Per Stimuli Timer Bar", false)]
    [BoolDisplay("ShowSessionDebugInfo", "Show Session Debug Info", false)]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 0.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("MinNavResponseDuration", "Min Nav Response Duration", 1, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("MaxNavResponseDuration", "Max Nav Response Duration", 3, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("MinNavInterval", "Min Nav Interval", 2, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("MaxNavInterval", "Max Nav Interval", 5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("FirstNavTimeOffset", "First Nav Time Offset", 0, 0, double.MaxValue, "s")]
    [BoolDisplay("AllowOppositeNavDirections", "Allow Opposite Nav Directions", false)]
    [BoolDisplay("AllowMultipleUpDown", "Allow Multiple Up/Down", false)]
    [BoolDisplay("RandomizeNumDirs", "Randomize Number Of Directions", false)]
    [EnumDropdownDisplay("NavButtonLayout", "Nav Button Layout", (int)NavButtonLayout.LeftRight, "GetNavButtonLayouts")]
    [EnumDropdownDisplay("NavInputMethod", "Nav Input Method", (int)NavInputMethod.Button, "GetNavInputMethods")]
    public class GoNoGoTaskStageInfo : GeneralBatteryStageInfo
    {
        // A fixed type label; GoNoGoGamifiedTaskStageInfo overrides it with its own.
        public override string DisplayStageTypeText => "GoNoGo Task";
        // DisplayText and DisplayName both return StageLabel, which defaults to "GoNoGo Task"
        // through the class attribute.
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>The key of the trial data JSON in the panel's dataset asset set.</summary>
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }

        // When carried into the task config, the tutorial is built only if this is set. For simple
        // reaction time it also needs EnablePractice, since that tutorial runs on the practice
        // dataset.
        [DisplayInputField("UseTutorial")]
        public bool UseTutorial { get; set; }
        // With simple reaction time, enabling practice also drops the assessment task, so the
        // stage runs only the tutorial, practice and remedial rounds.
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        // Adds a remedial dataset and remedial tasks, and GoNoGoTaskRunner runs them only after a
        // failed practice. For simple reaction time, one round is built per MaxRemedialAttempts;
        // for example, 3 gives remedial tasks numbered 0, 1 and 2.
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }
        // Its IntFieldDisplay gives a default of 1 and a range of 0 to int.MaxValue.
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }

        [DisplayInputField("HideNavButtons")]
        public bool HideNavButtons { get; set; }
        [DisplayInputField("ShowPerStimuliTimerBar")]
        public bool ShowPerStimuliTimerBar { get; set; }
        [DisplayInputField("ShowSessionDebugInfo")]
        public bool ShowSessionDebugInfo { get; set; }
        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }

        // The defaults give a nav response window of 1 to 3 s and nav intervals of 2 to 5 s.
        [DisplayInputField("MinNavResponseDuration")]
        public double MinNavResponseDuration { get; set; }
        [DisplayInputField("MaxNavResponseDuration")]
        public double MaxNavResponseDuration { get; set; }
        [DisplayInputField("MinNavInterval")]
        public double MinNavInterval { get; set; }
        [DisplayInputField("MaxNavInterval")]
        public double MaxNavInterval { get; set; }
        [DisplayInputField("FirstNavTimeOffset")]
        public double FirstNavTimeOffset { get; set; }
        [DisplayInputField("AllowOppositeNavDirections")]
        public bool AllowOppositeNavDirections { get; set; }
        [DisplayInputField("AllowMultipleUpDown")]
        public bool AllowMultipleUpDown { get; set; }
        [DisplayInputField("RandomizeNumDirs")]
        public bool RandomizeNumDirs { get; set; }

        // With LeftRight, GetClosestDirection considers only East and West. A straight-up drag of
        // (0, 10) scores 0 on both, so it resolves to East with closeness 0.
        [DisplayInputField("NavButtonLayout")]
        public NavButtonLayout NavButtonLayout { get; set; }
        // Defaults to Button, which the attribute stores as its int value 0.
        [DisplayInputField("NavInputMethod")]
        public NavInputMethod NavInputMethod { get; set; }

        /// <summary>GoNoGo, or simple reaction time.</summary>
        [AppendSelection(typeof(GoNoGoTaskParameters), typeof(SimpleRTTaskParameters))]
        public ITaskParameters TaskParameters { get; set; }

        // Only AdaptiveScanAlgorithmGtp is offered, so an omitted Algorithm becomes that type with
        // its defaults.
        [AppendSelection(typeof(AdaptiveScanAlgorithmGtp))]
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }

        // An omitted selector becomes InOrderItemSelector, the first type listed.
        [AppendSelection(typeof(InOrderItemSelector), typeof(RandomWithoutReplacementItemSelector), typeof(RandomWithReplacementItemSelector))]
        public IItemSelector ItemSelector { get; set; }

        [AppendSelection(typeof(GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm))]
        public IAdaptiveDifficultyAlgorithm ResponseWindowAlgorithm { get; set; }
        [AppendSelection(typeof(SimpleStaircaseDifficultyAlgorithm))]
        public IAdaptiveDifficultyAlgorithm NumLanesAlgorithm { get; set; }
        [AppendSelection(typeof(SimpleStaircaseDifficultyAlgorithm))]
        public IAdaptiveDifficultyAlgorithm NumDirsAlgorithm { get; set; }
        // These two properties need the WithMaxDifficulty interface, which the offered
        // response-window staircase type must implement. ResponseWindowAlgorithm takes the same
        // type through the plain interface.
        [AppendSelection(typeof(GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm))]
        public IAdaptiveDifficultyAlgorithmWithMaxDifficulty NavResponseDurationAlgorithm { get; set; }
        [AppendSelection(typeof(GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm))]
        public IAdaptiveDifficultyAlgorithmWithMaxDifficulty NavIntervalAlgorithm { get; set; }
        [AppendSelection(typeof(SimpleStaircaseDifficultyAlgorithm))]
        public IAdaptiveDifficultyAlgorithm DiscriminabilityDifficultyAlgorithm { get; set; }
        [AppendSelection(typeof(DiscriminabilityDifficultyConfig))]
        public DiscriminabilityDifficultyConfig DiscriminabilityDifficultyConfig { get; set; }

        // The general and nav termination rules each choose separately between the same two types,
        // and both default to the general rules.
        [AppendSelection(typeof(GoNoGoGeneralTerminationRules), typeof(GoNoGoPerformanceTerminationRules))]
        public ITerminationRules TerminationRulesGeneral { get; set; }
        [AppendSelection(typeof(GoNoGoGeneralTerminationRules), typeof(GoNoGoPerformanceTerminationRules))]
        public ITerminationRules TerminationRulesNav { get; set; }

        // NullSessionTimedTaskProperties is listed first, so a stage without this group gets the
        // null variant.
        [AppendSelection(typeof(NullSessionTimedTaskProperties), typeof(GeneralSessionTimedTaskProperties))]
        public ISessionTimedTaskProperties SessionTimedTaskProperties { get; set; }

        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        // EnumDropdownDisplay names this method by the string "GetNavButtonLayouts", so a rename
        // must be matched there. Each entry pairs an enum's int value with its label.
        public static List<ValueNamePair> GetNavButtonLayouts()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)NavButtonLayout.LeftRight, "Left/Right"),
                new ValueNamePair((int)NavButtonLayout.UpDown, "Up/Down"),
                new ValueNamePair((int)NavButtonLayout.UpDownLeftRight, "Up/Down/Left/Right")
            };
        }

        // Follows the same pattern for NavInputMethod, named by "GetNavInputMethods". The entries
        // follow the order in which the enum declares its values.
        public static List<ValueNamePair> GetNavInputMethods()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)NavInputMethod.Button, "Button"),
                new ValueNamePair((int)NavInputMethod.Tap, "Tap"),
                new ValueNamePair((int)NavInputMethod.Swipe, "Swipe")
            };
        }
    }
}
