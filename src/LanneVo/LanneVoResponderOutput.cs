/*
 * Adds the response start and response times to the responder's output.
 */
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoResponderOutput : GeneralTaskResponderOutput
	{
		public double responseTime;
		public double responseStartTime;
	}
}
