namespace NewLanneVo
{
	/// <summary>
	/// The dataset supplies trial order, and the stimulus set the arrow sprites.
	/// </summary>
	public class LanneVoItemConfiguratorConfig : TaskPattern.ITaskItemConfiguratorConfig
	{
		public LanneVoDataset dataset;
		public LanneVoStimulusSet stimulusSet;
	}
}
