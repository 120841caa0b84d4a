/*
 * Sequence output holding the response step's start and response times.
 */
using CoreSequence;
using AOT;
namespace NewMNRead
{
	public class NewMNReadTrialSequenceOutput : GeneralTrialSequenceOutput
	{
		public double StartTime { get; set; }
		
		public double ResponseTime { get; set; }
	}
}
