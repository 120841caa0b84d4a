/*
 * Per-trial response data; responseTime is -1 when the responder records a timeout.
 */
using TaskPattern;
namespace NewVelveTor
{
	public class VelveTorResponderOutput : GeneralTaskResponderOutput
	{
		public bool timedOut;
		public double responseTime;
		public double responseStartTime;
	}
}
