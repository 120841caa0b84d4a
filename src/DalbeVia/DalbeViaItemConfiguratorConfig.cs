namespace NewDalbeVia
{
	/// <summary>
	/// The dataset supplies trial order, and the stimulus set turns the file's symbols into text.
	/// </summary>
	public class DalbeViaItemConfiguratorConfig : TaskPattern.ITaskItemConfiguratorConfig
	{
		public DalbeViaDataset dataset;
		public DalbeViaStimulusSet stimulusSet;
	}
}
