using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// The trial's response step times out an unanswered trial, so the responder itself never does.
	/// </summary>
	public class DalbeViaResponder : GeneralTaskResponder
	{
		protected override bool CanTimeout()
		{
			return false;
		}

		protected override void DoFinishBegin()
		{
			base.DoFinishBegin();
			(TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
		}
	}
}
