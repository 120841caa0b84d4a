/*
 * Defines the configurable properties of the progression controller as attribute-described
 * property groups with default values. The main group gives the session id, the save key, the
 * end-of-session progress bar numbers and a choice of debug options. The scene name is fixed in
 * code rather than entered. The controller reads these values when it is constructed and when it
 * builds its UI config.
 */
using RALNOFEN.Parameters;

namespace ADHD.Progression.PART
{
    [PropertyChoiceTitle("ADHD", "AdhdProgressionControllerProperties")]

    [StringFieldDisplay("ProgressionSessionId", "Session ID in Progression Scheme", "session1")]
    [StringFieldDisplay("ProgressSaveKey", "Progression Data Save Key", "AdhdProgress")]

    public class AdhdProgressionControllerProperties : CommonPropertyGroup, Stimuli.IProgressionControllerProperties
    {
        /// <summary>
        /// Fixed in code and not shown as an input field. InitializeAsync loads the scene with this
        /// name additively.
        /// </summary>
        public string ProgressionSceneName => "AdhdProgressionPersistentScene";

        /// <summary>
        /// Selects which session of the progression scheme is run, with a default of "session1".
        /// Its saved progress is cleared when the controller is constructed.
        /// </summary>
        [DisplayInputField("ProgressionSessionId")]
        public string ProgressionSessionId { get; set; }

        /// <summary>
        /// The player-data key used to load and save progress, with a default of "AdhdProgress".
        /// </summary>
        [DisplayInputField("ProgressSaveKey")]
        public string ProgressSaveKey { get; set; }

        [DisplayPropertyGroupInline("EndSessionProperties", "End of Session Properties")]
        public AdhdProgressionEndSessionProperties EndSessionProperties { get; set; }

        /// <summary>
        /// A choice between the empty group and the debug group. The controller acts only when the
        /// value is the debug group type.
        /// </summary>
        [PropertyGroupTitle("Debug Options", "")]
        [AppendSelection(
            typeof(AdhdProgressionNullGroup),
            typeof(AdhdProgressionDebugPropertiesGroup)
        )]
        public CommonPropertyGroup DebugOptions { get; set; }

    }

    /// <summary>
    /// Supplies the current and maximum session numbers, with defaults of 0 and 20, that are passed
    /// into the UI config.
    /// </summary>
    [PropertyChoiceTitle("End of Session Properties", "AdhdProgressionEndSessionProperties")]
    [IntFieldDisplay("ProgressBarCurrentSession", "Progress Bar: Current Session #", 0 )]
    [IntFieldDisplay("ProgressBarMaxSession", "Progress Bar: Max Session #", 20)]

    public class AdhdProgressionEndSessionProperties : CommonPropertyGroup{
        [DisplayInputField("ProgressBarCurrentSession")]
        public int ProgressBarCurrentSession { get; set; }
        
        [DisplayInputField("ProgressBarMaxSession")]
        public int ProgressBarMaxSession { get; set; }

    }

    [PropertyChoiceTitle("None", "None")]
    public class AdhdProgressionNullGroup: CommonPropertyGroup
    {

    }

    [PropertyChoiceTitle("Enable Debug", "AdhdProgressionDebugPropertiesGroup")]
    [BoolDisplay("ResetSavedData", "Reset Saved Data", false)]
    public class AdhdProgressionDebugPropertiesGroup: CommonPropertyGroup
    {
        [DisplayInputField("ResetSavedData")]
        public bool ResetSavedData { get; set; } = false;

    }

}
