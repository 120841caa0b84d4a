using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// One scored trial. response is the chosen button (1 or 2), or 0 when the trial timed out.
	/// Times are epoch seconds from the response step.
	/// </summary>
	public class DalbeViaTaskTrialResult : GeneralTaskTrialResult
	{
		public int trialNumber;
		public int response;
		public double responseStartTime;
		public double responseTime;
	}
}
