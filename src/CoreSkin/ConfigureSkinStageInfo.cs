namespace Stimuli
{
    /// <summary>
    /// A stage info that chooses the skin a battery runs with.
    /// SkinManager reads it: SetGlobally puts the skin in the global context instead of the
    /// battery's own, SkinType picks the legacy skin definition and SkinID the keyed skin.
    /// </summary>
    public class ConfigureSkinStageInfo : GeneralBatteryStageInfo
    {
        public bool SetGlobally { get; set; }

        public CoreSkin.SkinManager.LegacySkinID SkinType { get; set; }

        public string SkinID { get; set; }

        public override string DisplayStageTypeText
        {
            get { return "Configure Skin"; }
        }

        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// This stage only sets up a skin for the stages after it.
        /// </summary>
        public override bool IsTestable { get { return false; } }
    }
}
