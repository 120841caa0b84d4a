/*
 * Declares the editor-configurable settings for the contour progression controller. Attributes on
 * each class name the fields with their labels, defaults and ranges, and each property is bound to
 * one of them through the matching DisplayInputField name. The controller reads these settings to
 * find its scheme and stage templates, choose which results screens to queue, time the session,
 * score it and apply the optional override and debug groups.
 */
using System;
using RALNOFEN.Parameters;
using Stimuli;

namespace Vision.PART
{
    /// <summary>
    /// The three results templates default to the same stage name, so they resolve to one template;
    /// each screen is still cloned separately from it.
    /// </summary>
    [PropertyChoiceTitle("Vision Contour", "VisionContourProgressionControllerProperties")]
    [StringFieldDisplay("JsonUrl", "JSON URL", "")]
    [StringFieldDisplay("ProgressionSchemeId", "Progression Scheme ID", "Contour Rollback Progression")]
    [StringFieldDisplay("ContourTaskStageName", "Contour Task Stage Template Name", "Contour Task")]
    [BoolDisplay("ShowTaskResultsScreen", "Show Task Results Screen", true)]
    [StringFieldDisplay("TaskResultsStageName", "Task Results Stage Template Name", "Vision Results Screen")]
    [BoolDisplay("ShowModeResultsScreen", "Show Game Mode Results Screen", true)]
    [StringFieldDisplay("ModeResultsStageName", "Game Mode Results Stage Template Name", "Vision Results Screen")]
    [BoolDisplay("ShowSessionResultsScreen", "Show Session Results Screen", true)]
    [StringFieldDisplay("SessionResultsStageName", "Session Results Stage Template Name", "Vision Results Screen")]
    [DoubleFieldDisplay("TotalSessionTime", "Total Session Time", 300.0d, units: "s")]
    [StringFieldDisplay("ProgressSaveKey", "Progression Data Save Key", "SightseeingContourProgress")]
    [BoolDisplay("EnableDebug", "Enable Debug", false)]
    public class ContourProgressionControllerProperties : CommonPropertyGroup, IProgressionControllerProperties
    {
        /// <summary>
        /// Looked up in the loaded scheme collection; an unknown ID makes the controller
        /// constructor throw.
        /// </summary>
        [DisplayInputField("ProgressionSchemeId")]
        public string ProgressionSchemeId { get; set; }

        /// <summary>
        /// Compared with each stage's DisplayName; the first match must be a contour task stage or
        /// the constructor throws.
        /// </summary>
        [DisplayInputField("ContourTaskStageName")]
        public string ContourTaskStageName { get; set; }

        [DisplayInputField("ShowTaskResultsScreen")]
        public bool ShowTaskResultsScreen { get; set; }

        [DisplayInputField("TaskResultsStageName")]
        public string TaskResultsStageName { get; set; }

        [DisplayInputField("ShowModeResultsScreen")]
        public bool ShowModeResultsScreen { get; set; }

        [DisplayInputField("ModeResultsStageName")]
        public string ModeResultsStageName { get; set; }

        [DisplayInputField("ShowSessionResultsScreen")]
        public bool ShowSessionResultsScreen { get; set; }

        [DisplayInputField("SessionResultsStageName")]
        public string SessionResultsStageName { get; set; }

        /// <summary>
        /// In seconds; the controller scales it by 1000 before comparing it with elapsed
        /// Epoch.Time.
        /// </summary>
        [DisplayInputField("TotalSessionTime")]
        public double TotalSessionTime { get; set; }

        /// <summary>
        /// PlayerData key for the saved progression object; sessions that share the key share
        /// progress.
        /// </summary>
        [DisplayInputField("ProgressSaveKey")]
        public string ProgressSaveKey { get; set; }

        [DisplayPropertyGroupInline("ScoreConfig", "Scoring")]
        public ContourProgressionScoreConfig ScoreConfig { get; set; }

        /// <summary>
        /// Either the null group or the override group; only the override group, found by a type
        /// test, replaces reversal count, duration and max trials on each task.
        /// </summary>
        [PropertyGroupTitle("Override Contour Task Properties")]
        [AppendSelection(typeof(ContourProgressionNullGroup), typeof(OverrideContourTaskPropertiesGroup))]
        public CommonPropertyGroup ContourTaskPropertiesOverride { get; set; }

        /// <summary>
        /// Choosing the debug group replaces the saved stage index at startup, and that index is
        /// then saved at session end.
        /// </summary>
        [PropertyGroupTitle("Debug Options")]
        [AppendSelection(typeof(ContourProgressionNullGroup), typeof(ContourProgressionDebugPropertiesGroup))]
        public CommonPropertyGroup DebugOptions { get; set; }
    }

    /// <summary>
    /// Empty choice; picking it makes the controller's type tests fail, so the normal values apply.
    /// </summary>
    [PropertyChoiceTitle("None", "None")]
    public class ContourProgressionNullGroup : CommonPropertyGroup { }

    [PropertyChoiceTitle("Override Contour Task Properties", "OverrideContourTaskPropertiesGroup")]
    [DoubleFieldDisplay("Duration", "Duration", 300.0d, minValue: 1.0d, units: "s")]
    [IntFieldDisplay("ReversalCount", "Reversal Count", 5, 1, units: "reversals")]
    [IntFieldDisplay("MaxTrials", "Max Trials", 60, 1, units: "trials")]
    public class OverrideContourTaskPropertiesGroup : CommonPropertyGroup
    {
        [DisplayInputField("Duration")]
        public double Duration { get; set; }

        [DisplayInputField("ReversalCount")]
        public int ReversalCount { get; set; }

        [DisplayInputField("MaxTrials")]
        public int MaxTrials { get; set; }
    }

    [PropertyChoiceTitle("Enable Debug", "ContourProgressionDebugPropertiesGroup")]
    [IntFieldDisplay("DebugStageIndex", "Debug Stage Index", 0, int.MinValue, int.MaxValue, "")]
    public class ContourProgressionDebugPropertiesGroup : CommonPropertyGroup
    {
        /// <summary>
        /// The field accepts any int, but the controller throws when the value falls outside the
        /// scheme's stage indices.
        /// </summary>
        [DisplayInputField("DebugStageIndex")]
        public int DebugStageIndex { get; set; }
    }

    [PropertyChoiceTitle("Scoring", "ContourProgressionScoreConfig")]
    [PropertyChoiceInfo("Contour Progression Scoring Config")]
    [DoubleFieldDisplay("GoldWinRateThreshold", "Min Overall Win Rate for Gold", 0.8d, 0.0d, 1.0d)]
    [DoubleFieldDisplay("SilverWinRateThreshold", "Min Overall Win Rate for Silver", 0.7d, 0.0d, 1.0d)]
    [DoubleFieldDisplay("GoldLevelValue", "Levels Gained For Gold", 1.0d, 0.0d)]
    [DoubleFieldDisplay("SilverLevelValue", "Levels Gained For Silver", 0.0d, 0.0d)]
    [DoubleFieldDisplay("BronzeLevelValue", "Levels Gained For Bronze", 0.0d, 0.0d)]
    [IntFieldDisplay("GoldScoreValue", "Score Gained For Gold", 5, 0)]
    [IntFieldDisplay("SilverScoreValue", "Score Gained For Silver", 3, 0)]
    [IntFieldDisplay("BronzeScoreValue", "Score Gained For Bronze", 1, 0)]
    public class ContourProgressionScoreConfig : CommonPropertyGroup
    {
        /// <summary>
        /// The win rate must be strictly greater than this for gold; silver is checked only when
        /// gold fails, and everything below that is bronze.
        /// </summary>
        [DisplayInputField("GoldWinRateThreshold")]
        public double GoldWinRateThreshold { get; set; }

        [DisplayInputField("SilverWinRateThreshold")]
        public double SilverWinRateThreshold { get; set; }

        /// <summary>
        /// Added to the saved Level when this medal is awarded; with the defaults, only gold raises
        /// the level.
        /// </summary>
        [DisplayInputField("GoldLevelValue")]
        public double GoldLevelValue { get; set; }

        [DisplayInputField("SilverLevelValue")]
        public double SilverLevelValue { get; set; }

        [DisplayInputField("BronzeLevelValue")]
        public double BronzeLevelValue { get; set; }

        /// <summary>
        /// Added to the saved Score for the matching medal; with the defaults, gold, silver and
        /// bronze give 5, 3 and 1.
        /// </summary>
        [DisplayInputField("GoldScoreValue")]
        public int GoldScoreValue { get; set; }

        [DisplayInputField("SilverScoreValue")]
        public int SilverScoreValue { get; set; }

        [DisplayInputField("BronzeScoreValue")]
        public int BronzeScoreValue { get; set; }
    }
}
