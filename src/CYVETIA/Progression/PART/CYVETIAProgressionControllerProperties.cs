using RALNOFEN.Parameters;

namespace CYVETIA.Progression.PART
{
    /// <summary>
    /// The CYVETIA choice of a Progression: Run Sub Battery stage's controller. It carries the
    /// same keys as the other progression controllers: the session of the progression scheme to
    /// run and where the progress is saved.
    /// </summary>
    [PropertyChoiceTitle("CYVETIA", "CYVETIAProgressionControllerProperties")]
    [StringFieldDisplay("ProgressionSessionId", "Session ID in Progression Scheme", "session1")]
    [StringFieldDisplay("ProgressSaveKey", "Progression Data Save Key", "CYVETIAProgress")]
    public class CYVETIAProgressionControllerProperties : CommonPropertyGroup, Stimuli.IProgressionControllerProperties
    {
        [DisplayInputField("ProgressionSessionId")]
        public string ProgressionSessionId { get; set; }

        [DisplayInputField("ProgressSaveKey")]
        public string ProgressSaveKey { get; set; }
    }
}
