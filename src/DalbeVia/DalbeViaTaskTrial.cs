using NewMuri;

namespace NewDalbeVia
{
	/// <summary>
	/// One flanker trial, run as the sequences of its own trial sequence controller. TrialNumber
	/// counts the trials the task has configured.
	/// </summary>
	public class DalbeViaTaskTrial : SquaredTaskTrial
	{
		public int TrialNumber { get; set; }

		public DalbeViaTaskTrial()
		{
			SequenceController = new DalbeViaTrialSequenceController();
		}
	}
}
