using CoreSequence;
using JALVOTIA.Core;

namespace NewDalbeVia
{
	/// <summary>
	/// What the trial's sequences need: the timing and the correct button (1 or 2).
	/// </summary>
	public class DalbeViaTaskTrialConfig : CoreTaskTrialConfig, ISingleCorrectResponseProvider<int>
	{
		public DalbeViaTimingConfig TimingConfig { get; set; }
		public int CorrectResponse { get; set; }
		public bool CorrectTimeOut { get; set; }
	}
}
