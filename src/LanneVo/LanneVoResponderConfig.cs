/*
 * Gives the responder the timing config its response timeout comes from.
 */
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoResponderConfig : GeneralTaskResponderConfig
	{
		public LanneVoTimingConfig timingConfig;
	}
}
