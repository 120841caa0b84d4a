/*
 * A global stage that starts or ends a session timer, as chosen through Options, with a Key string
 * and the stage label as its display name. It is marked not testable.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("Global: Session Timer", "SessionTimer")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Session Timer")]
    [StringFieldDisplay("Key", "Key")]
    public class SessionTimerStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("Key")]
        public string Key { get; set; }

        /// <summary>
        /// Starts null, so there is no start or end choice until one is selected.
        /// </summary>
        [AppendSelection(typeof(StartSessionTimerProperties), typeof(EndSessionTimerProperties))]
        [PropertyGroupTitle("Options")]
        public ISessionTimerPropertyGroup Options { get; set; } = null;

        public override string DisplayStageTypeText => "SessionTimer";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;

        public override bool IsTestable => false;
    }
}
